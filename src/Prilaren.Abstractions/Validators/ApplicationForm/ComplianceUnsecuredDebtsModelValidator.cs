/*
 * Checks an unsecured debt entry against stricter required-field rules, but only when the entry's
 * IsReviveCreditor extension returns false. In that case the whole model first goes through
 * AdminUnsecuredDebtsModelValidator, and then further checks are added. Nested When blocks make
 * each follow-up question required only when the yes/no answer before it is true.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class ComplianceUnsecuredDebtsModelValidator : AbstractValidator<UnsecuredDebtsModel>
{
    public ComplianceUnsecuredDebtsModelValidator()
    {
        // Every rule inside this block is skipped unless IsReviveCreditor() returns exactly false.
        // That includes the delegated admin rules.
        When(x => x.IsReviveCreditor() == false, () =>
        {
            RuleFor(x => x).SetValidator(new AdminUnsecuredDebtsModelValidator());

            RuleFor(x => x.AccountNumber)
                .NotEmpty()
                .WithMessage("Field empty. Please ensure the above field is filled in.");

            RuleFor(x => x.IsContingentDebt)
                .NotEmpty()
                .WithMessage("Field empty. Please select an option.");

            // GetValueOrDefault treats an unanswered IsContingentDebt as no. An empty answer then
            // reports only the error above and does not also require IsExcludeFromThreshold.
            When(x => x.IsContingentDebt.GetValueOrDefault(), () =>
            {
                RuleFor(x => x.IsExcludeFromThreshold)
                    .NotEmpty()
                    .WithMessage("Field empty. Please select an option.");
            });

            RuleFor(x => x.IsRelatedCreditor)
                .NotEmpty()
                .WithMessage("Field empty. Please select an option.");

            // CreditorRelationship, DebtAmount and the purchased-debt questions are required only
            // for related creditors.
            When(x => x.IsRelatedCreditor.GetValueOrDefault(), () =>
            {
                RuleFor(x => x.CreditorRelationship)
                    .NotEmpty()
                    .WithMessage("Field empty. Please ensure the above field is filled in.");
                RuleFor(x => x.DebtAmount)
                    .NotEmpty()
                    .WithMessage("Field empty. Please ensure the above field is filled in.");

                RuleFor(x => x.IsPurchasedDebt)
                    .NotEmpty()
                    .WithMessage("Field empty. Please select an option.");

                // AmountPaid is the third level of nesting: the creditor must be related and the
                // debt must be purchased.
                When(x => x.IsPurchasedDebt.GetValueOrDefault(), () =>
                {
                    RuleFor(x => x.AmountPaid)
                        .NotEmpty()
                        .WithMessage("Field empty. Please ensure the above field is filled in.");
                });
            });
        });
    }
}
