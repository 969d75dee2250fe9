/*
 * Validates one owned-asset entry, picking the required fields from its AssetType, while entries
 * typed None get no rules. Property assets check the address and the still-owned answer, other
 * types need a value and a joint-ownership answer, and most types must also say whether the asset
 * is secured.
 */
using System.Linq;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class AssetsModelValidator : AbstractValidator<AssetsOwnedModel>
{
    public AssetsModelValidator()
    {
        // The When calls inside ApplyCommonLogic are registered under this outer condition, so
        // each of their rules also requires AssetType not to be None.
        When(x => x.AssetType != AssetType.None, ApplyCommonLogic);
    }

    private void ApplyCommonLogic()
    {
        When(x => x.AssetType == AssetType.Property, () =>
        {
            RuleFor(x => x.Property)
                .SetValidator(new PropertyModelValidator());

            RuleFor(x => x.IsStillOwn)
                .NotEmpty()
                    .WithMessage("Field empty. Please ensure the above field is filled in.");

            // The follow-up depends on the still-owned answer: true asks whether it is for sale,
            // false asks for the sale date, and any other value asks neither.
            When(x => x.IsStillOwn == true, () =>
            {
                RuleFor(x => x.IsPropertyForSale)
                    .NotEmpty()
                            .WithMessage("Field empty. Please ensure the above field is filled in.");
            });

            When(x => x.IsStillOwn == false, () =>
            {
                RuleFor(x => x.DateSold)
                    .NotEmpty()
                        .WithMessage("Field empty. Please enter a date.");
            });
        });

        When(x => x.AssetType != AssetType.Property, () =>
        {
            RuleFor(x => x.Value)
                .NotEmpty()
                    .WithMessage("Field empty. Please ensure the above field is filled in.");

            RuleFor(x => x.IsJointOwned)
                .NotEmpty()
                    .WithMessage("Field empty. Please ensure the above field is filled in.");

            When(x => x.AssetType == AssetType.MotorVehicle, () =>
            {
                RuleFor(x => x.VehicleDescription)
                    .SetValidator(new VehicleDescriptionValidator());
            });

            // Boats and business assets need a free-text description, while motor vehicles go
            // through VehicleDescriptionValidator instead.
            When(x => new AssetType[] { AssetType.BusinessAssets, AssetType.Boat }.Contains(x.AssetType), () =>
            {
                RuleFor(x => x.Description)
                    .NotEmpty()
                        .WithMessage("Field empty. Please ensure the above field is filled in.");
            });
        });

        // Sits outside both property branches, so property assets are asked this too; only
        // household effects and bank accounts skip it.
        When(x => new AssetType[] { AssetType.HouseholdEffects, AssetType.BankAccounts }.Contains(x.AssetType) == false, () =>
        {
            RuleFor(x => x.IsAssetSecured)
                .NotEmpty()
                    .WithMessage("Field empty. Please ensure the above field is filled in.");
        });
    }
}
