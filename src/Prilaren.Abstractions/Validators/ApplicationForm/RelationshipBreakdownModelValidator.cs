/*
 * Checks the relationship-breakdown section: the breakdown date must be set and fall between 1899
 * and now, and the yes/no answers must be given. Two answers open follow-up requirements: a yes on
 * additional debt requires its amount, and a yes on employment impact requires at least one of the
 * three employment checkboxes to be ticked.
 */
using Prilaren.Abstractions.AppFormModels;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

/// <summary>
/// Defines validation rules for <see cref="RelationshipBreakdownModel"/>.
/// </summary>
public class RelationshipBreakdownModelValidator : AbstractValidator<RelationshipBreakdownModel>
{
    public RelationshipBreakdownModelValidator()
    {
        RuleFor(x => x.DateBreakdownOccur).NotEmpty().WithMessage("Field empty. Please enter a date.")
            .Custom((dateBreakdownOccur, context) =>
            {
                var minYear = 1899;
                // A null date makes both lifted comparisons false, so only NotEmpty reports it.
                // Years before 1899 fail, for example 1850 gives 1899 > 1850, and any date later
                // than the current UTC time also fails.
                if ((minYear > dateBreakdownOccur?.Year) || dateBreakdownOccur > DateTime.UtcNow)
                    context.AddFailure("Invalid date. Please select a date in the past.");
            });
        RuleFor(x => x.IsChildSupportBeingPaid).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
        RuleFor(x => x.IsAdditionalDebt).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
        
        When(x => x.IsAdditionalDebt.GetValueOrDefault(), () =>
        {
            RuleFor(x => x.AdditionalDebtAmount).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
        });

        RuleFor(x => x.IsHigherLivingCost).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
        RuleFor(x => x.IsAffectEmployment).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");

        When(x => x.IsAffectEmployment.GetValueOrDefault(), () =>
        {
            // Check if none of the employment checkboxes are true
            When(x => !x.IsLostEmployment && !x.IsLostSecondJob && !x.IsIncomeReduction, () =>
            {
                // Apply validation only if none of them are checked
                RuleFor(x => x.IsLostEmployment)
                    .Custom((value, context) =>
                    {
                        // Adds its failure whatever the value, once the enclosing conditions hold,
                        // so the error is recorded against IsLostEmployment on behalf of all three
                        // checkboxes.
                        context.AddFailure("Field empty. Please select at least one option.");
                    });
            });
        });

        RuleFor(x => x.IsAdditionalFinancialResponsibilities).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
        RuleFor(x => x.IsOnGoingLegalDisputesAndCost).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
    }
}
