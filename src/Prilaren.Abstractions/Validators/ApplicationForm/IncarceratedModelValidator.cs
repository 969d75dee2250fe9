/*
 * Validates an incarceration entry on the application form with FluentValidation rules that all
 * run when the validator is invoked. The start date must be a past date from 1899 on. IsOver picks
 * which second date is required: EndDate, held to the same past-date rule, when it is true, or
 * ReleaseDate, which must fall within the next hundred years, when it is false. At least one
 * reason flag must be set, and choosing the other reason makes its details required.
 */
using Prilaren.Abstractions.AppFormModels;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;
public class IncarceratedModelValidator : AbstractValidator<IncarceratedModel>
{
    public IncarceratedModelValidator()
    {
        RuleFor(x => x.StartDate).NotEmpty().WithMessage("Field empty. Please enter a date.")
            .Custom((startDate, context) =>
            {
                // A null date makes both lifted comparisons false, so only the NotEmpty message is
                // reported; a year of 1898 fails here while 1899 passes.
                if (startDate?.Year < 1899 || startDate > DateTime.UtcNow)
                {
                    context.AddFailure("Invalid date. Please select a date in the past.");
                }
            });
        
        RuleFor(x => x.IsOver).NotNull().WithMessage("Field empty. Please ensure the above field is filled in.");
        // If IsOver is null, neither date branch runs, so only the NotNull failure above is
        // reported.
        When(x => x.IsOver == true, () =>
        {
            RuleFor(x => x.EndDate).NotEmpty().WithMessage("Field empty. Please enter a date.")
            .Custom((endDate, context) =>
            {
                if (endDate?.Year < 1899 || endDate > DateTime.UtcNow)
                {
                    context.AddFailure("Invalid date. Please select a date in the past.");
                }
            });
        });
        
        When(x => x.IsOver == false, () =>
        {
            RuleFor(x => x.ReleaseDate).NotEmpty().WithMessage("Field empty. Please enter a date.")
            .Custom((releaseDate, context) =>
            {
                if (DateTime.UtcNow > releaseDate || releaseDate > DateTime.UtcNow.AddYears(100))
                {
                    context.AddFailure("Invalid date. Please select a date in the future.");
                }
            });
        });
        
        When(x => x.IsLostEmployment == false && 
                  x.IsIncomeReduction == false &&
                  x.IsLostSecondJob == false &&
                  x.IsOvercommitment == false &&
                  x.IsUnexpectedExpenses == false &&
                  x.IsRelationshipBreakdown == false &&
                  x.IsOtherReason == false, () =>
        {
            RuleFor(x => x.IsOtherReason).Custom((value, context) =>
            {
                context.AddFailure("Field empty. Please select at least one option.");
            });
        });
        
        When(x => x.IsOtherReason == true, () =>
        {
            RuleFor(x => x.OtherReasonDetails).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
        });
    }
}
