/*
 * Validates the answers about why living costs rose. Two checkbox groups each need at least one
 * ticked box: the causes of the increase and the kinds of cost affected. In each group, ticking
 * the Other box makes its details text required. A financial-hardship option other than None must
 * be picked, and the repayments question must be answered.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;
public class LivingCostIncreasedModelValidator : AbstractValidator<LivingCostIncreasedModel>
{
    public LivingCostIncreasedModelValidator()
    {
        When(x => x.IsMedicalCircumstances == false &&
                  x.IsBirthOfChild == false &&
                  x.IsRelationshipBreakdown == false &&
                  x.IsHouseholdCompositionChange == false &&
                  x.IsInflation == false &&
                  x.IsOtherReason == false, () =>
        {
            // The whole condition lives in the When above, so the failure is added without reading
            // the value; attaching it to IsOtherReason places the message on that property.
            RuleFor(x => x.IsOtherReason).Custom((reason, context) =>
            {
                context.AddFailure("Field empty. Please select at least one option.");
            });
        });
        
        When(x => x.IsOtherReason == true, () =>
        {
            RuleFor(x => x.OtherReasonDetails).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
        });
        
        When(x => x.IsRent == false &&
                  x.IsMortgageRepayments == false &&
                  x.IsFood == false &&
                  x.IsEssentialService == false &&
                  x.IsTransport == false &&
                  x.IsChildSupport == false &&
                  x.IsChildCosts == false &&
                  x.IsOtherCosts == false, () =>
        {
            // This follows the same pattern as the reasons group: the failure is reported against
            // IsOtherCosts once all eight cost flags are false.
            RuleFor(x => x.IsOtherCosts).Custom((costs, context) =>
            {
                context.AddFailure("Field empty. Please select at least one option.");
            });
        });
        
        When(x => x.IsOtherCosts == true, () =>
        {
            RuleFor(x => x.OtherCostsDetails).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
        });
        
        RuleFor(x => x.IsStrugglingFinancially).Custom((isStrugglingFinancially, context) =>
        {
            if (isStrugglingFinancially == IsStrugglingFinancially.None)
            {
                context.AddFailure("Field empty. Please select an option.");
            }
        });
        RuleFor(x => x.IsRepaymentsBeforeIncrease).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
    }
}
