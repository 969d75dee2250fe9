/*
 * Checks how the application form's step progress reacts to the answers in an AppFormDataModel. A
 * test builds the progress list from ApplicationFormProgress with chosen steps marked complete,
 * and completes one step with UpdateFormProgress. It then reads which steps became completed or
 * IsUpdated. Other tests call CheckIsRequired directly to see which steps apply for given answers.
 * The last test checks the text a multi-select shows for the selected circumstances.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Constants.ApplicationForm;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Forms;

namespace Prilaren.Abstractions.Tests;

/// <summary>Which steps of the application form apply, how completing one moves the progress, and
/// what a multi-select shows.</summary>
public class ApplicationFormProgressTests
{
    /// <summary>
    /// ForEach overwrites IsCompleted on every entry, so the result depends only on the ids passed
    /// in and not on any earlier state of the entries.
    /// </summary>
    static List<ProgressModel> Progress(params ProgressAppForm[] completed)
    {
        var progress = ApplicationFormExtensions.ApplicationFormProgress;
        progress.ForEach(p => p.IsCompleted = completed.Contains(p.Id));
        return progress;
    }

    /// <summary>
    /// Single throws if the id is missing or listed twice, so every lookup also checks that the
    /// step appears exactly once.
    /// </summary>
    static ProgressModel Step(List<ProgressModel> progress, ProgressAppForm id) => progress.Single(p => p.Id == id);

    [Fact]
    public void CompletingAStepFillsInRequiredStepsBeforeTheLastCompletedOne()
    {
        var form = new AppFormDataModel { EmploymentStatus = EmploymentStatus.FullTime };
        // LivingArrangements and CurrentResidence are left out of this set on purpose, so the test
        // can see whether completing Employment fills them in.
        var progress = Progress(ProgressAppForm.YourDetails, ProgressAppForm.PreviousResidence);

        ProgressAppForm.Employment.UpdateFormProgress(progress, form);

        // These steps were not passed as completed, apart from Employment itself. They are
        // expected to end up both completed and flagged IsUpdated.
        Assert.All(new[] { ProgressAppForm.LivingArrangements, ProgressAppForm.CurrentResidence, ProgressAppForm.Employment },
            id => Assert.True(Step(progress, id) is { IsCompleted: true, IsUpdated: true }));
        // YourDetails was already complete before the call. IsUpdated is expected only on steps
        // this call changed, so it stays false here.
        Assert.False(Step(progress, ProgressAppForm.YourDetails).IsUpdated);
        // BusinessDealings applies only to self-employment (see the theory below), so with
        // FullTime it is expected to stay incomplete.
        Assert.False(Step(progress, ProgressAppForm.BusinessDealings).IsCompleted);
        Assert.False(Step(progress, ProgressAppForm.YourCircumstances).IsCompleted);
        Assert.True(ProgressAppForm.Employment.IsCompleted(progress));
    }

    [Fact]
    public void StepsThatDoNotApplyAreNeitherCompletedNorCounted()
    {
        var form = new AppFormDataModel { EmploymentStatus = EmploymentStatus.FullTime };
        var progress = Progress(ProgressAppForm.YourCircumstances);

        ProgressAppForm.YourIncome.UpdateFormProgress(progress, form);

        // Full-time work makes BusinessDetails not apply. IsLostEmployment is unset, so
        // LostEmployment does not apply either, and neither step is filled in.
        Assert.False(Step(progress, ProgressAppForm.BusinessDetails).IsCompleted);
        Assert.False(Step(progress, ProgressAppForm.LostEmployment).IsCompleted);
        Assert.True(Step(progress, ProgressAppForm.Employment).IsCompleted);
        // AssetsDebts is expected to stay incomplete even though YourIncome was completed.
        Assert.False(Step(progress, ProgressAppForm.AssetsDebts).IsCompleted);
        Assert.True(Step(progress, ProgressAppForm.YourIncome).IsCompleted);
    }

    /// <summary>
    /// Columns: employment status, sole trader, director, then whether BusinessDetails and
    /// CompanyDetails are expected to apply. The FullTime row sets both structure flags, yet
    /// neither step applies.
    /// </summary>
    [Theory]
    [InlineData(EmploymentStatus.SelfEmployed, true, false, true, false)]
    [InlineData(EmploymentStatus.SelfEmployed, false, true, false, true)]
    [InlineData(EmploymentStatus.FullTime, true, true, false, false)]
    public void BusinessStepsFollowSelfEmploymentAndItsStructure(EmploymentStatus status, bool soleTrader, bool director, bool details, bool company)
    {
        var form = new AppFormDataModel { EmploymentStatus = status, IsSoleTrader = soleTrader, IsCompanyDirector = director };

        // BusinessDealings depends on the status alone, whatever the structure flags say.
        Assert.Equal(status == EmploymentStatus.SelfEmployed, ProgressAppForm.BusinessDealings.CheckIsRequired(form));
        Assert.Equal(details, ProgressAppForm.BusinessDetails.CheckIsRequired(form));
        Assert.Equal(company, ProgressAppForm.CompanyDetails.CheckIsRequired(form));
    }

    [Fact]
    public void CircumstanceAndPartnerStepsFollowTheirAnswers()
    {
        var form = new AppFormDataModel { IsLostEmployment = true, MaritalStatus = MaritalStatus.Married };

        Assert.True(ProgressAppForm.LostEmployment.CheckIsRequired(form));
        // No medical answer is set on this form, so MedicalCircumstances is expected not to apply.
        Assert.False(ProgressAppForm.MedicalCircumstances.CheckIsRequired(form));
        Assert.True(ProgressAppForm.PartnerIncome.CheckIsRequired(form));
        Assert.False(ProgressAppForm.PartnerIncome.CheckIsRequired(new AppFormDataModel { MaritalStatus = MaritalStatus.Single }));
        Assert.False(ProgressAppForm.HomeOwnership.CheckIsRequired(form));
    }

    /// <summary>
    /// With 2 ticked, the names are joined by ", " in the order shown. With 4 ticked, only the
    /// count is shown.
    /// </summary>
    [Theory]
    [InlineData(0, "Select an option(s)")]
    [InlineData(2, "Loss of Employment, Addiction")]
    [InlineData(4, "4 options selected")]
    public void MultiSelectShowsThePlaceholderTheChoicesOrTheirCount(int ticked, string shown)
    {
        // Values above 0 tick two reasons and values above 2 tick two more. So 0, 2 and 4 select
        // exactly that many reasons.
        var form = new AppFormDataModel
        {
            IsLostEmployment = ticked > 0, IsAddiction = ticked > 0, IsNaturalDisaster = ticked > 2, IsInsolventOther = ticked > 2,
        };

        Assert.Equal(shown, form.SelectedCircumstancesReasons().MultiSelectText());
    }
}
