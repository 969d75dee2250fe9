/*
 * Validates the answers explaining a business failure. It reports one failure per group when no
 * business structure, no business cause or no other reason is chosen, and it requires an answer on
 * whether the business still operates. It also requires details when the other reason is ticked.
 */
using Prilaren.Abstractions.AppFormModels;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class BusinessFailureModelValidator : AbstractValidator<BusinessFailureModel>
{
    public BusinessFailureModelValidator()
    {
        When(x => x.IsSoleTrader == false && x.IsPartnership == false && x.IsCompany == false && x.IsTrust == false, () =>
        {
            // The failure is recorded against IsTrust for the whole group; the value passed in is
            // not inspected.
            RuleFor(x => x.IsTrust)
                .Custom((value, context) =>
                {
                    context.AddFailure("Field empty. Please select at least one option.");
                });
        });

        // Only these eleven cause flags count toward the group, so a flag not listed here does not
        // satisfy it.
        When(x => x.IsEconomicConditions == false
            && x.IsPoorBusinessDecisions == false
            && x.IsExcessiveInterestRepayment == false
            && x.IsExcessiveDrawings == false
            && x.IsUnpaid == false
            && x.IsFailureToKeepBooks == false
            && x.IsLackingSufficientCapital == false
            && x.IsSeasonalConditions == false
            && x.IsNaturalDisaster == false
            && x.IsAddiction == false
            && x.IsIncarceration == false, () =>
            {
                RuleFor(x => x.IsSeasonalConditions)
                    .Custom((value, context) =>
                    {
                        context.AddFailure("Field empty. Please select at least one option.");
                    });
            });

        RuleFor(x => x.IsBusinessOperating)
            .NotEmpty()
                .WithMessage("Field empty. Please ensure the above field is filled in.");

        When(x => x.IsLivingCostsIncreased == false
            && x.IsOvercommitment == false
            && x.IsUnexpectedExpenses == false
            && x.IsRelationshipBreakdown == false
            && x.IsOtherReason == false, () =>
            {
                RuleFor(x => x.IsOtherReason)
                    .Custom((value, context) =>
                    {
                        context.AddFailure("Field empty. Please select at least one option.");
                    });
            });

        // IsOtherReason is used directly as the condition, so ticking it both satisfies the group
        // above and makes OtherReasonDetails required, with the library's default message.
        When(x => x.IsOtherReason, () =>
        {
            RuleFor(x => x.OtherReasonDetails)
                 .NotEmpty();
        });
    }
}
