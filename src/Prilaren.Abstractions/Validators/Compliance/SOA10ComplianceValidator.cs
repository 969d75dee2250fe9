/*
 * Validates trust answers on the form. A self-employed customer with a trust must give its name,
 * trustees, trustee address and details. Every customer with a trust must say whether assets were
 * transferred and whether it earned income, with more detail when either answer is yes.
 */
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.Compliance;

public class SOA10ComplianceValidator : AbstractValidator<AppFormDataModel> {
    public SOA10ComplianceValidator() {
        // Both conditions must hold, so an employee with a trust skips this block but is still
        // checked by the block below.
        When(x => x.EmploymentStatus == EmploymentStatus.SelfEmployed && x.IsTrust, () => {
            RuleFor(x => x.TrustName).NotEmpty().WithMessage("Trust name is not specified");
            RuleFor(x => x.TrusteeNames).NotEmpty().WithMessage("Trustee names is not specified");
            // PropertyModelValidator decides what counts as a valid trustee address.
            RuleFor(x => x.TrusteeAddress).SetValidator(new PropertyModelValidator());
            RuleFor(x => x.TrustDetails).NotEmpty().WithMessage("Trust details is not specified");
        });

        When(x => x.IsTrust, () => {
            RuleFor(x => x.IsTransferredAssets).NotEmpty().WithMessage("Not specified whether trust has had any assets transferred");
            When(x => x.IsTransferredAssets == true, () => {
                RuleFor(x => x.TransferDetails).NotEmpty().WithMessage("Trust transfer details is not specified");
            });

            RuleFor(x => x.IsTrustMadeIncome).NotEmpty().WithMessage("Not specified whether trust has made money in the last 2 years");
            // This block sits inside the trust condition, so income details and the distribution
            // answer are required only when a trust answered yes.
            When(x => x.IsTrustMadeIncome == true, () => {
                RuleFor(x => x.TrustIncomeDetails).NotEmpty().WithMessage("Trust income details is not specified");
                RuleFor(x => x.IsReceivingDistribution).NotEmpty().WithMessage("Not specified whether customer has received a trust distribution");
            });
        });
    }
}
