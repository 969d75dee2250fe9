/*
 * Holds the base rules that the other secured-debt validators in this folder reuse: creditor name,
 * nature of debt, amount owing, repayment amount and frequency, the joint and hardship answers,
 * and the debt status must be supplied.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

/// <summary>
/// Validation rules for <see cref="SecuredDebtsModel"/>.
/// </summary>
public class SecuredDebtValidator : AbstractValidator<SecuredDebtsModel>
{
    public SecuredDebtValidator()
    {
        RuleFor(x => x.CreditorName).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in."); 
        RuleFor(x => x.NatureOfDebt).Custom((natureOfDebt, context) =>
        {
            if (natureOfDebt == NatureOfDebt.None || natureOfDebt == default)
                context.AddFailure("Field empty. Please select an option.");
        });

        RuleFor(x => x.AmountOwing).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
        // The frequency check sits in DependentRules, so it runs only after the repayment amount
        // passes NotNull; with no amount, only the amount error is shown and no missing-frequency
        // error appears.
        RuleFor(x => x.RepaymentAmount).NotNull().WithMessage("Field empty. Please ensure the above field is filled in.")
            .DependentRules(() =>
            {
                When(x => x.RepaymentFrequency == Frequency.None, () =>
                {
                    RuleFor(x => x.RepaymentFrequency).Custom((_, context) =>
                    {
                        context.AddFailure("Field empty. Please select an option.");
                    });
                });
            });

        RuleFor(x => x.IsJoint).NotEmpty().WithMessage("Field empty. Please select an option.");
        RuleFor(x => x.IsHardship).NotEmpty().WithMessage("Field empty. Please select an option.");
        
        RuleFor(x => x.StatusOfDebt).Custom((statusOfDebt, context) =>
        {
            // LoanPackageIssued is rejected just like None, with the same no-selection message, so
            // neither status passes this validator.
            if (statusOfDebt is SecuredStatusOfDebt.None or SecuredStatusOfDebt.LoanPackageIssued)
            {
                context.AddFailure("Field empty. Please select an option.");
            }
        });
    }
}
