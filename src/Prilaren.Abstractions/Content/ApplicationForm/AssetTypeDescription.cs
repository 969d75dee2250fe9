/*
 * Display texts, one per asset type a customer can list; the Boat constant covers caravans as well
 * as boats, so both share one entry.
 */
namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class AssetTypeDescription
{  // Asset Types
    public const string BankAccounts = "Cash or Bank Accounts";
    public const string MotorVehicle = "Motor Vehicle";
    public const string BusinessAssets = "Business Assets & Tools of the Trade";
    public const string HouseholdEffects = "Household Effects";
    public const string Boat = "Caravan & Boat";
    public const string Shares = "Shares";
    public const string Investment = "Other Investment";
    public const string Property = "Other Property";
}
