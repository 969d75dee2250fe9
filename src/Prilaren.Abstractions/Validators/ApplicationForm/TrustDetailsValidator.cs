/*
 * Validates the trust section of an application form model. Trust name, trustee names, trust
 * details and the two yes/no answers are always required. The trustee address is checked by a
 * nested validator, and follow-up fields are required only when the matching answer is yes.
 */
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;

using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class TrustDetailsValidator : AbstractValidator<AppFormDataModel>
{
    public TrustDetailsValidator()
    {
        RuleFor(x => x.TrustName)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");

        RuleFor(x => x.TrusteeNames)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");

        // Hands the address checks to PropertyModelValidator, so any address errors come from that
        // validator's rules.
        RuleFor(x => x.TrusteeAddress)
            .SetValidator(new PropertyModelValidator());

        RuleFor(x => x.TrustDetails)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");

        RuleFor(x => x.IsTransferredAssets)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");

        // GetValueOrDefault treats an unanswered question as no, so TransferDetails is only
        // demanded after an explicit yes.
        When(x => x.IsTransferredAssets!.GetValueOrDefault(), () =>
        {
            RuleFor(x => x.TransferDetails)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");
        });

        RuleFor(x => x.IsTrustMadeIncome)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");

        // The income details and the distribution answer depend on the same yes, so answering no
        // to IsTrustMadeIncome skips both.
        When(x => x.IsTrustMadeIncome!.GetValueOrDefault(), () =>
        {
            RuleFor(x => x.TrustIncomeDetails)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");

            RuleFor(x => x.IsReceivingDistribution)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");
        });
    }
}
