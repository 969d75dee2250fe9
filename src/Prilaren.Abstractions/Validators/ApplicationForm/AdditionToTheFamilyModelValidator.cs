/*
 * Validates the addition-to-the-family section: the child's birth date must be given and fall
 * between 1899 and now, at least one reason box must be ticked, and ticking the other reason
 * requires its details.
 */
using System;
using Prilaren.Abstractions.AppFormModels;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class AdditionToTheFamilyModelValidator : AbstractValidator<AdditionToTheFamilyModel>
{
    public AdditionToTheFamilyModelValidator()
    {
        RuleFor(x => x.DateChildBorn)
            .NotEmpty()
            .WithMessage("Field empty. Please enter a date.")
            .Custom(((dateChildBorn, context) =>
            {
                var dateChildBornYear = dateChildBorn?.Year;
                // A null date makes both comparisons false, leaving NotEmpty to report it; a year
                // of 1898 or a future date adds the failure.
                if (dateChildBornYear < 1899 || dateChildBorn > DateTime.UtcNow)
                    context.AddFailure("Invalid date. Please select a date in the past.");
            }));

        // If all nine reason flags are false, the failure is attached to IsOtherReason.
        When(x => !x.IsLivingCostsIncreased && !x.IsLostEmployment && !x.IsIncomeReduction && !x.IsLostSecondJob &&
                  !x.IsPartnerLostEmployment && !x.IsOvercommitment && !x.IsUnexpectedExpenses &&
                  !x.IsMedicalCircumstances && !x.IsOtherReason,
            () => { RuleFor(x => x.IsOtherReason).Custom(((value, context) => { context.AddFailure("Field empty. Please select at least one option."); })); });

        When(x => x.IsOtherReason, () =>
        {
            RuleFor(x => x.OtherReasonDetails)
                .NotEmpty()
                .WithMessage("Field empty. Please ensure the above field is filled in.");
        });
    }
}
