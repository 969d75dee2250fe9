/*
 * Validates one unsecured-debt entry, with some fields required only for certain kinds of debt.
 * The admin validator reruns all of these rules on the same model and adds a check on the creditor
 * relationship.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Forms;

using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class UnsecuredDebtsModelValidator : AbstractValidator<UnsecuredDebtsModel>
{
    public UnsecuredDebtsModelValidator()
    {
        // Tax debts need no creditor name; every other kind, including None, requires one.
        RuleFor(x => x.CreditorName)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.")
            .When(x => x.NatureOfDebt != NatureOfDebt.TaxDebt);

        RuleFor(x => x.NatureOfDebt)
            .Custom((natureOfDebt, context) =>
            {
                // MultipleLenders is rejected with the same message as None, so it cannot be
                // submitted as the choice for a single debt.
                if (natureOfDebt == NatureOfDebt.MultipleLenders || natureOfDebt == NatureOfDebt.None)
                {
                    context.AddFailure("Field empty. Please select an option.");
                }
            });

        RuleFor(x => x.AmountOwing)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");

        // NotNull accepts a zero repayment. DependentRules runs the frequency check only once this
        // passes, so a missing amount yields one error rather than two.
        RuleFor(x => x.RepaymentAmount)
            .NotNull()
            .WithMessage("Field empty. Please ensure the above field is filled in.")
            .DependentRules(() =>
            {
                When(x => x.RepaymentAmount != null, () =>
                {
                    RuleFor(x => x.RepaymentFrequency)
                        .NotEqual(Frequency.None)
                        .WithMessage("Field empty. Please ensure the above field is filled in.");
                });
            });

        RuleFor(x => x.OpenDate)
            .NotEmpty()
            .WithMessage("Field empty. Please enter a date.")
            .Custom((openDate, context) =>
            {
                // This uses the same window as the other date checks: years from 1899 up to now in
                // UTC. A null date is left to the NotEmpty message.
                var minYear = 1899;

                if (minYear > openDate?.Year || openDate > DateTime.UtcNow)
                    context.AddFailure("Invalid date. Please select a date in the past.");
            });

        // Only these four kinds ask whether the debt is joint; a tax debt, for example, skips
        // IsJoint.
        When(x => x.NatureOfDebt == NatureOfDebt.PersonalLoan
        || x.NatureOfDebt == NatureOfDebt.OverdrawnAccount
        || x.NatureOfDebt == NatureOfDebt.BillofSale
        || x.NatureOfDebt == NatureOfDebt.Other, () =>
        {
            RuleFor(x => x.IsJoint)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");
        });

        RuleFor(x => x.IsHardship)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");

        RuleFor(x => x.StatusOfDebt)
            .Custom((statusOfDebt, context) =>
            {
                // MultipleStatus is refused just as None is, so one concrete status must be
                // picked.
                if (statusOfDebt == UnsecuredStatusOfDebt.MultipleStatus || statusOfDebt == UnsecuredStatusOfDebt.None)
                {
                    context.AddFailure("Field empty. Please select an option.");
                }
            });
    }
}

public class AdminUnsecuredDebtsModelValidator : AbstractValidator<UnsecuredDebtsModel>
{
    public AdminUnsecuredDebtsModelValidator()
    {
        // Applies the full applicant rule set to the model itself, so admin validation covers
        // everything the base validator checks.
        RuleFor(x => x)
                .SetValidator(new UnsecuredDebtsModelValidator());

        When(x => x.IsRelatedCreditor == true, () =>
        {
            RuleFor(x => x.CreditorRelationship)
                .Custom((relationship, context) =>
                {
                    // Null or empty text passes. Otherwise the check fails only when no character
                    // is a letter, so "123" fails and "a1" passes.
                    if (!string.IsNullOrEmpty(relationship))
                    {
                        if (!relationship.Any(c => char.IsLetter(c)))
                        {
                            context.AddFailure("Invalid input. Please ensure all characters are letters.");
                        }
                    }
                });
        });
    }
}
