/*
 * Checks the overcommitment-on-credit answers: at least one of sixteen cause flags must be set,
 * and the details text becomes required when the other-reason or budgeting-complications flag is
 * true.
 */
using Prilaren.Abstractions.AppFormModels;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm
{
    public class OvercommitmentOnCreditModelValidator : AbstractValidator<OvercommitmentModel>
    {
        public OvercommitmentOnCreditModelValidator()
        {
            // The whole condition is true only when all sixteen flags are at their default.
            When(x => (x.IsLivingCostsIncreased == default && x.IsLostEmployment == default && x.IsLostSecondJob == default && x.IsIncomeReduction == default
            && x.IsPartnerLostEmployment == default && x.IsUnexpectedExpenses == default && x.IsMedicalCircumstances == default && x.IsBirthOfChild == default
            && x.IsLostFamilyMember == default && x.IsRelationshipBreakdown == default && x.IsBusinessChallenges == default && x.IsAddiction == default
            && x.IsIncarceration == default && x.IsNaturalDisaster == default && x.IsBudgetingComplications == default && x.IsOtherReason == default), () =>
            {
                // The failure is added unconditionally inside this branch and is reported against
                // IsOtherReason, whatever its own value is.
                RuleFor(x => x.IsOtherReason).Custom((value, context) => { context.AddFailure("Field empty. Please select at least one option."); });
            });

            // The explicit comparison with true means each details field is checked only for its
            // own ticked flag, independently of the other conditions.
            When(x => x.IsOtherReason == true, () =>
            {
                RuleFor(x => x.OtherReasonDetails).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
            });

            When(x => x.IsBudgetingComplications == true, () =>
            {
                RuleFor(x => x.BudgetingComplicationsDetails).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
            });
        }
    }
}
