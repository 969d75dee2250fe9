/*
 * Australian state and territory codes as bytes 1 to 8, with None at 0.
 */
namespace Prilaren.Abstractions.Forms;

public enum States : byte
{
    None = 0,
    QLD = 1,
    NSW = 2,
    VIC = 3,
    ACT = 4,
    TAS = 5,
    WA = 6,
    SA = 7,
    NT = 8,
}
