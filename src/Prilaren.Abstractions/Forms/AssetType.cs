/*
 * Byte asset categories. Value 2 is not defined, so BankAccounts at 1 is followed directly by
 * MotorVehicle at 3.
 */
namespace Prilaren.Abstractions.Forms;

public enum AssetType : byte
{
    None = 0,
    BankAccounts = 1,
    MotorVehicle = 3,
    BusinessAssets = 4,
    HouseholdEffects = 5,
    Boat = 6,
    Shares = 7,
    Investment = 8,
    Property = 9,
    Collectables = 10,
    Other = 11,
    Superannuation = 12,
    PersonalItems = 13,
}
