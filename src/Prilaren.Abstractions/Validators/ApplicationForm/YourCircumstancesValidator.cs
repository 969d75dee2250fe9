/*
 * Checks the circumstances section of the application form data. Yes/no answers are required, and
 * their follow-up questions are required only when the answer leads to them. Dates must be
 * present, must not fall in a year before 1899, and must not be later than the current UTC time.
 * Several groups of checkbox flags must each have at least one flag set. When a group has none,
 * one error is raised against that group's Other flag, and choosing Other makes its details text
 * required.
 */
using Prilaren.Abstractions.Forms;
using FluentValidation;
using System.Text.Json;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class YourCircumstancesValidator : AbstractValidator<AppFormDataModel>
{
    public YourCircumstancesValidator()
    {
        RuleFor(x => x.IsChangeOccurred)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");
        // A null answer counts as no here, so only the missing-answer error from the rule above
        // appears.
        When(x => x.IsChangeOccurred.GetValueOrDefault(), () =>
        {
            RuleFor(x => x.IsAffectedAbilityToRepay)
                .NotEmpty()
                .WithMessage("Field empty. Please ensure the above field is filled in.");
        });

        RuleFor(x => x.IsUpToDateInPayments)
            .NotEmpty()
            .WithMessage("Field empty. Please enter a date.");
        // Only an answer of true leads to the living-costs questions. The LastPaymentDate block
        // below needs exactly false, so a null answer triggers neither branch.
        When(x => x.IsUpToDateInPayments.GetValueOrDefault(), () =>
        {
            RuleFor(x => x.IsSacrificedLivingCosts)
               .NotEmpty()
               .WithMessage("Field empty. Please ensure the above field is filled in.");
            When(x => x.IsSacrificedLivingCosts.GetValueOrDefault(), () =>
            {
                RuleFor(x => x.SacrificedLivingCostsDate)
                    .NotEmpty()
                    .WithMessage("Field empty. Please enter a date.")
                    .Custom((dateDischargedBankrupt10Years, context) =>
                    {
                        // Comparisons on a nullable date are false when it is null, so a missing
                        // date adds no error here and NotEmpty reports it instead. Year 1850
                        // fails, year 1899 passes because the test is strict, and tomorrow fails.
                        if (dateDischargedBankrupt10Years?.Year < 1899 ||
                            dateDischargedBankrupt10Years > DateTime.UtcNow)
                        {
                            context.AddFailure("Invalid date. Please select a date in the past.");
                        }
                    });
            });
        });


        When(x => x.IsUpToDateInPayments == false, () =>
        {
            RuleFor(x => x.LastPaymentDate)
                .NotEmpty()
                .WithMessage("Field empty. Please enter a date.")
                .Custom((dateLastAbleToPayDebt, context) =>
                {
                    // The same range check as the sacrificed-living-costs date: year 1898 or a
                    // future instant fails, and null is left to NotEmpty.
                    if (dateLastAbleToPayDebt?.Year < 1899 || dateLastAbleToPayDebt > DateTime.UtcNow)
                    {
                        context.AddFailure("Invalid date. Please select a date in the past.");
                    }
                });
        });


        // This applies only when every listed flag equals false; any one set flag satisfies the
        // group.
        When(x => x.GotInfoFromSocialMedia == false
            && x.GotInfoFromWebSite == false
            && x.GotInfoFromReferral == false
            && x.GotInfoFromITSAWebsite == false
            && x.GotInfoFromFinancialCounsellor == false
            && x.GotInfoFromRegisteredTrustee == false
            && x.GotInfoFromDAAdministrator == false
            && x.GotInfoFromAccountant == false
            && x.GotInfoFromSolicitor == false
            && x.GotInfoFromOther == false, () =>
        {
            // The Custom rule adds its failure unconditionally, so the group's single error
            // appears under the GotInfoFromOther property name.
            RuleFor(x => x.GotInfoFromOther)
                .Custom((value, context) =>
                {
                    context.AddFailure("Field empty. Please select at least one option.");
                });
        });

        When(x => x.StepsIsSpokenToFinancialCouncellor == false
            && x.StepsIsSpokenToDAAdministrator == false
            && x.StepsIsContactedMajorCreditor == false
            && x.StepsIsAppliedForRefinancing == false
            && x.StepsIsOther == false, () =>
        {
            // The same pattern applies to the steps-taken group, with the error shown under
            // StepsIsOther.
            RuleFor(x => x.StepsIsOther)
                .Custom((value, context) =>
                {
                    context.AddFailure("Field empty. Please select at least one option.");
                });
        });

        When(x => x.StepsIsOther, () =>
        {
            RuleFor(x => x.StepsIsOtherDetails)
                .NotEmpty()
                .WithMessage("Field empty. Please ensure the above field is filled in.");
        });

        // Both bankruptcy details below are required only when this answer is true. A null answer
        // counts as no.
        RuleFor(x => x.IsBankruptDebtagreement)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");
        When(x => x.IsBankruptDebtagreement.GetValueOrDefault(), () =>
        {
            RuleFor(x => x.YearBankruptcyFinalised)
                .NotEmpty()
                .WithMessage("Field empty. Please ensure the above field is filled in.");
            RuleFor(x => x.DateDischargedBankrupt10Years)
                .NotEmpty()
                .WithMessage("Field empty. Please enter a date.")
                .Custom((dateDischargedBankrupt10Years, context) =>
                {
                    // The discharge date uses the same range as the other dates: not before year
                    // 1899 and not after the current UTC time.
                    if (dateDischargedBankrupt10Years?.Year < 1899 ||
                        dateDischargedBankrupt10Years > DateTime.UtcNow)
                    {
                        context.AddFailure("Invalid date. Please select a date in the past.");
                    }
                });
        });

        When(x => x.IsLivingCostsIncreased == false
            && x.IsLostEmployment == false
            && x.IsIncomeReduction == false
            && x.IsLostSecondJob == false
            && x.IsPartnerLostEmployment == false
            && x.IsOverCommitment == false
            && x.IsUnexpectedExpenses == false
            && x.IsMedicalCircumstances == false
            && x.IsBirthOfChild == false
            && x.IsLostFamilyMember == false
            && x.IsRelationshipBreakdown == false
            && x.IsBusinessChallenges == false
            && x.IsNaturalDisaster == false
            && x.IsAddiction == false
            && x.IsIncarceration == false
            && x.IsInsolventOther == false, () =>
        {
            // Sixteen insolvency-cause flags share one error, which is attached to
            // IsInsolventOther.
            RuleFor(x => x.IsInsolventOther)
                .Custom((value, context) =>
                {
                    context.AddFailure("Field empty. Please select at least one option.");
                });
        });

        // Ticking Other makes the free-text details required, whether or not other causes are also
        // ticked.
        When(x => x.IsInsolventOther, () =>
        {
            RuleFor(x => x.InsolventOtherDetails)
                .NotEmpty()
                .WithMessage("Field empty. Please ensure the above field is filled in.");
        });
    }
}
