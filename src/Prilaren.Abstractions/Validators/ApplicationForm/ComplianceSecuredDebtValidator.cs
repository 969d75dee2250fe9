/*
 * Layers the compliance form's checks over the admin validator, which itself applies the base
 * secured-debt rules, so a model is checked against all three sets and every failure is reported
 * together. Account number and the related-creditor answer are always required; a yes on related
 * creditor also requires the relationship, debt amount and purchased-debt answer, and a purchased
 * debt further requires the amount paid.
 */
using Prilaren.Abstractions.AppFormModels;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

/// <summary>
/// Validation rules for <see cref="SecuredDebtsModel"/> for use in compliance debt form.
/// </summary>
public class ComplianceSecuredDebtValidator : AbstractValidator<SecuredDebtsModel>
{
    public ComplianceSecuredDebtValidator()
    {
        RuleFor(x => x).SetValidator(new AdminSecuredDebtValidator());
        RuleFor(x => x.AccountNumber).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
        RuleFor(x => x.IsRelatedCreditor).NotEmpty().WithMessage("Field empty. Please select an option.");

        // Validate if debt is a related creditor
        When(x => x.IsRelatedCreditor.GetValueOrDefault(), () =>
        {
            RuleFor(x => x.CreditorRelationship).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
            RuleFor(x => x.DebtAmount).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");

            RuleFor(x => x.IsPurchasedDebt).NotEmpty().WithMessage("Field empty. Please select an option.");
            When(x => x.IsPurchasedDebt.GetValueOrDefault(), () =>
            {
                RuleFor(x => x.AmountPaid).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
            });
        });
    }
}
