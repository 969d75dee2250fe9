/*
 * Validates one unexpected-expense entry: it needs a past date, a chosen expense type and at least
 * one reason flag, plus details when the other reason is picked.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class UnexpectedExpensesModelValidator : AbstractValidator<UnexpectedExpensesModel>
{
    public UnexpectedExpensesModelValidator()
    {
        RuleFor(x => x.DateOfUnexpectedExpenses)
            .NotEmpty()
            .WithMessage("Field empty. Please enter a date.")
            .Custom((dateOfUnexpectedExpenses, context) =>
            {
                // Years from 1899 up to the current UTC moment are accepted, so 1850 or tomorrow
                // fails. For a null date both lifted comparisons are false, so only the NotEmpty
                // message is reported.
                var minYear = 1899;

                if (minYear > dateOfUnexpectedExpenses?.Year || dateOfUnexpectedExpenses > DateTime.UtcNow)
                    context.AddFailure("Invalid date. Please select a date in the past.");
            });

        RuleFor(x => x.TypeOfExpense)
            .Custom((value, context) =>
            {
                if (value == TypeOfExpense.None)
                {
                    context.AddFailure("Field empty. Please select an option.");
                }
            });

        // This fires only when every flag compares equal to false. The custom rule ignores its
        // value and always adds the failure, which is recorded under IsOtherReason.
        When(x => x.IsMedicalCircumstances == false &&
        x.IsBirthOfChild == false &&
        x.IsLostFamilyMember == false &&
        x.IsRelationshipBreakdown == false &&
        x.IsBusinessChallenges == false &&
        x.IsNaturalDisaster == false &&
        x.IsOtherReason == false, () =>
        {
            RuleFor(x => x.IsOtherReason)
            .Custom((value, context) =>
            {
                context.AddFailure("Field empty. Please select at least one option.");
            });
        });

        // OtherReasonDetails is required only after an explicit true for the other reason.
        When(x => x.IsOtherReason == true, () =>
        {
            RuleFor(x => x.OtherReasonDetails)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");
        });
    }
}
