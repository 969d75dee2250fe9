/*
 * Checks the compliance rules behind approval: which ticks a debt agreement form needs, how
 * section headers and fields depend on each other, and how tick and note statuses roll up.
 * GetRequiredComplianceCheckList builds the ticks from an empty recorded set.
 * GetComplianceReferencesStatus and GetComplianceReferenceWithInvalidStatus then report on them,
 * before and after every tick and note is verified. The last test checks the reasons the complete
 * and ESB compliance validators give.
 */
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Extensions.Compliance;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Validators.Compliance;

namespace Prilaren.Abstractions.Tests;

/// <summary>The checklist and dependency rules the compliance review's approval rests on.</summary>
public class ComplianceRulesTests
{
    /// <summary>
    /// Only the solution is set, so every answer-driven rule sees an empty form.
    /// </summary>
    static readonly AppFormDataModel DebtAgreement = new() { SelectedSolution = ReviveSuggestion.DebtAgreement };

    [Fact]
    public void TermsItemsSharedByTheDaAndIaHeadersGetOneTickEach()
    {
        var checklist = new HashSet<ComplianceReferenceBoxModel>().GetRequiredComplianceCheckList(DebtAgreement);

        // Each of the 22 admin review fields is expected once in the list, even where a field
        // falls under more than one terms header.
        Assert.Equal(22, VerificationTickConfigurations.AdminReviewFields.Count);
        Assert.All(VerificationTickConfigurations.AdminReviewFields, item => Assert.Single(checklist, t => t.ItemName == item));
    }

    [Fact]
    public void SectionHeaderDependsOnItsFieldsAndAFieldOnItsHeaders()
    {
        Assert.Contains(ComplianceItem.Email, ComplianceItem.IdVerification.GetVerificationTickHeaderDependencies());
        Assert.Equal([ComplianceItem.IdVerification], ComplianceItem.Email.GetVerificationTickDependentHeaders());
        // SurplusDA depends on two headers. Order() makes the check ignore the order they come
        // back in.
        Assert.Equal([ComplianceItem.ReviewInformalTerms, ComplianceItem.ReviewDATerms], ComplianceItem.SurplusDA.GetVerificationTickDependentHeaders().Order());
    }

    [Fact]
    public void ApprovalNamesTheOpenTicksAndReferenceBoxesUntilTheyReachTheStatus()
    {
        var checklist = new HashSet<ComplianceReferenceBoxModel>().GetRequiredComplianceCheckList(DebtAgreement);
        Assert.Equal(VerificationStatus.Pending, checklist.GetComplianceReferencesStatus(DebtAgreement));
        var open = checklist.GetComplianceReferenceWithInvalidStatus(DebtAgreement, VerificationStatus.Verified);
        // The list is capped at 10 names, and Email is expected first.
        Assert.StartsWith("The following verification ticks have not been Verified (limited to 10): Email", open);
        Assert.Contains("The following reference box notes have not been Verified", open);

        foreach (var tick in checklist)
        {
            tick.Status = VerificationStatus.Verified;
            // A Verified note is enough for the reference box, even with empty text.
            tick.Notes.Add(new ComplianceNoteDto { Text = "", Status = VerificationStatus.Verified, MadeBy = "Admin", DateTimeUtc = DateTime.UtcNow });
        }
        Assert.Equal(VerificationStatus.Verified, checklist.GetComplianceReferencesStatus(DebtAgreement));
        // An empty string means nothing is left below the asked status.
        Assert.Equal("", checklist.GetComplianceReferenceWithInvalidStatus(DebtAgreement, VerificationStatus.Verified));
        // Verified does not satisfy Approved, so asking for Approved still lists the ticks.
        Assert.StartsWith("The following verification ticks have not been Approved", checklist.GetComplianceReferenceWithInvalidStatus(DebtAgreement, VerificationStatus.Approved));
    }

    [Fact]
    public void ARejectedNoteAfterAVerifiedOneDecidesTheBox()
    {
        var box = new ComplianceReferenceBoxModel { ItemName = ComplianceItem.IdVerification };
        box.Notes.Add(new ComplianceNoteDto { Text = "", Status = VerificationStatus.Verified, MadeBy = "Admin", DateTimeUtc = DateTime.UtcNow.AddMinutes(-1) });
        box.Notes.Add(new ComplianceNoteDto { Text = "Licence expired", Status = VerificationStatus.Rejected, MadeBy = "Admin", DateTimeUtc = DateTime.UtcNow });
        // This later note has no status. The box is still expected to read Rejected, so only notes
        // with a status seem to decide it.
        box.Notes.Add(new ComplianceNoteDto { Text = "Asked for a passport", MadeBy = "Admin", DateTimeUtc = DateTime.UtcNow.AddMinutes(1) });

        Assert.Equal(VerificationStatus.Rejected, box.GetReferenceNotesStatus());
        Assert.Contains("reference box notes have not been Approved: IdVerification", new HashSet<ComplianceReferenceBoxModel> { box }.GetComplianceReferenceWithInvalidStatus(DebtAgreement, VerificationStatus.Approved));
    }

    [Fact]
    public void CompleteValidatorGivesTheEsReasonsForAFormWithNoStepsOrHardship()
    {
        var reasons = new CompleteComplianceValidator().Validate(DebtAgreement).Errors.Select(e => e.ErrorMessage).ToList();
        Assert.Contains("No steps taken to manage debt has been selected", reasons);
        Assert.Contains("No hardship circumstances have been selected", reasons);

        var withBoth = new AppFormDataModel { SelectedSolution = ReviveSuggestion.DebtAgreement, StepsIsContactedMajorCreditor = true, IsLostEmployment = true };
        // The predicate matches any error, so this asserts the ESB validator gives no errors at
        // all for a form with one step taken and one hardship answer.
        Assert.DoesNotContain(new ESBComplianceValidator().Validate(withBoth).Errors, e => true);
    }
}
