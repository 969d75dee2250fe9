/*
 * Checks two checkbox groups on the form, the steps already taken to manage debt and the hardship
 * circumstances, and reports a failure for each group in which no box is ticked.
 */
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.Compliance;

public class ESBComplianceValidator : AbstractValidator<AppFormDataModel>
{
    public ESBComplianceValidator()
    {
        // ESB
        When(x => !x.StepsIsSpokenToFinancialCouncellor
            && !x.StepsIsSpokenToDAAdministrator
            && !x.StepsIsContactedMajorCreditor
            && !x.StepsIsAppliedForRefinancing
            && !x.StepsIsOther, () =>
        {
            // The rule exists only inside the When, so the Custom adds its failure
            // unconditionally; it is attached to the group's last flag so the message is keyed to
            // that property.
            RuleFor(x => x.StepsIsOther).Custom((value, context) =>
            {
                context.AddFailure("No steps taken to manage debt has been selected");
            });
        });
        When(x => !x.IsLivingCostsIncreased
            && !x.IsLostEmployment
            && !x.IsIncomeReduction
            && !x.IsLostSecondJob
            && !x.IsPartnerLostEmployment
            && !x.IsOverCommitment
            && !x.IsUnexpectedExpenses
            && !x.IsMedicalCircumstances
            && !x.IsBirthOfChild
            && !x.IsLostFamilyMember
            && !x.IsRelationshipBreakdown
            && !x.IsBusinessChallenges
            && !x.IsNaturalDisaster
            && !x.IsAddiction
            && !x.IsIncarceration
            && !x.IsInsolventOther, () =>
        {
            // Same pattern for the hardship group: ticking any one of the sixteen flags makes the
            // condition false and suppresses this failure.
            RuleFor(x => x.IsInsolventOther).Custom((value, context) =>
            {
                context.AddFailure("No hardship circumstances have been selected");
            });
        });
    }
}
