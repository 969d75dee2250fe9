/*
 * Checks that every owned asset has a type, and that every secured debt has a nature, a non-empty
 * account number, and an account number no other secured debt shares.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.Compliance;

public class ESCComplianceValidator : AbstractValidator<AppFormDataModel>
{
    public ESCComplianceValidator()
    {
        RuleForEach(x => x.AssetsOwned).ChildRules(assets =>
        {
            assets.RuleFor(asset => asset.AssetType).NotEqual(AssetType.None)
                .WithMessage("Asset type is not specified");
        });
        // Compares the count of distinct account numbers with the list size: numbers "A", "A", "B"
        // give 2 against 3 and fail, and two blank numbers also collide here.
        RuleFor(x => x.SecuredDebts)
            .Must(x => x.Select(d => d.AccountNumber).Distinct().Count() == x.Count)
            .WithMessage("Each secured debt must have a unique account number");
        RuleForEach(x => x.SecuredDebts).ChildRules(securedDebts =>
        {
            securedDebts.RuleFor(securedDebt => securedDebt.NatureOfDebt).NotEqual(NatureOfDebt.None)
                .WithMessage("Nature of debt is not specified");
            securedDebts.RuleFor(securedDebt => securedDebt.AccountNumber).NotEmpty()
                .WithMessage("Secured creditor account number is not specified");
        });
    }
}
