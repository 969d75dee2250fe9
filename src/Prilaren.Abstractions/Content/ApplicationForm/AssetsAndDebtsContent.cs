/*
 * Labels and questions for the assets and debts step, plus a secured-debt question worded for each
 * asset type.
 */
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;

namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class AssetsAndDebtsContent
{
    public const string Assets = "Your Assets";

    public const string OtherPropertiesOwned = "Other Properties Owned";
    public const string IsOtherPropertiesOwned = "Do you own any other Property?";

    public const string SecuredDebts = "Secured Debts";
    public const string IsSecuredDebt = "Do you have any Secured Debts?";

    public const string UnsecuredDebts = "Unsecured Debts";

    public const string ContingentDebts = "Contingent Debts";

    public const string AssetsOwned = "Assets Owned";

    /// <summary>
    /// Each listed AssetType gets its own noun, and only Property also asks about a mortgage. Any
    /// unlisted value, including None, falls to the generic "this asset" question. A new enum
    /// member gets the generic text until it has its own arm here.
    /// </summary>
    public static string IsAssetSecured(AssetType assetType) =>
        assetType switch
        {
            AssetType.BankAccounts => "Do you have a secured debt against this Account?",
            AssetType.Shares => "Do you have a secured debt against these Shares?",
            AssetType.Boat => "Do you have a secured debt against this Boat?",
            AssetType.MotorVehicle => "Do you have a secured debt against this Vehicle?",
            AssetType.Investment => "Do you have a secured debt against this Investment?",
            AssetType.BusinessAssets => "Do you have a secured debt against this Business Asset?",
            AssetType.HouseholdEffects => "Do you have a secured debt against this Household Effect?",
            AssetType.Property => "Do you have a mortgage or secured debt against this Property?",
            _ => "Do you have a secured debt against this asset?"
        };
}
