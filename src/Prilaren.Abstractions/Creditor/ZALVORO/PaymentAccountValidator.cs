/*
 * FluentValidation rules for PaymentAccountDto. First a payment method must be chosen, and then
 * the fields for that method must be non-empty. The two When blocks test different PaymentMethod
 * values, so a bank entry is never checked for BPay fields and a BPay entry is never checked for
 * bank fields. A method other than Bank or BPay gets only the method check.
 */
using FluentValidation;

namespace Prilaren.Abstractions.Creditor.ZALVORO;

public class PaymentAccountValidator : AbstractValidator<PaymentAccountDto>
{
    public PaymentAccountValidator()
    {
        RuleFor(x => x.PaymentMethod)
            .Custom((paymentMethod, context) =>
            {
                // Only AccountType.None fails here; every other value passes this rule.
                if (paymentMethod is AccountType.None)
                {
                    context.AddFailure("Field empty. Please select an option.");
                }
            });

        When(x => x.PaymentMethod == AccountType.Bank,
            () =>
            {
                // For strings, NotEmpty fails on null, empty or whitespace-only text. Each bank
                // field is checked separately, so each missing field gets its own failure.
                RuleFor(x => x.AccountName)
                    .NotEmpty()
                    .WithMessage("Field empty. Please ensure the above field is filled in.");

                RuleFor(x => x.BankName)
                    .NotEmpty()
                    .WithMessage("Field empty. Please ensure the above field is filled in.");

                RuleFor(x => x.BSB)
                    .NotEmpty()
                    .WithMessage("Field empty. Please ensure the above field is filled in.");

                RuleFor(x => x.AccountNumber)
                    .NotEmpty()
                    .WithMessage("Field empty. Please ensure the above field is filled in.");
            });

        When(x => x.PaymentMethod == AccountType.BPay,
            () =>
            {
                // A null biller code fails here.
                RuleFor(x => x.BillerCode)
                    .NotEmpty()
                    .WithMessage("Field empty. Please ensure the above field is filled in.");

                RuleFor(x => x.CrnReferenceNumber)
                    .NotEmpty()
                    .WithMessage("Field empty. Please ensure the above field is filled in.");
            });
    }
}
