/*
 * Starts at 1 with no zero member, so a default DebtType holds an unnamed 0.
 */
namespace Prilaren.Abstractions.Forms;

public enum DebtType : byte
{
    Secured = 1,
    Unsecured = 2,
    Finance = 3,
    Creditor = 4,
    Collection = 5,
}
