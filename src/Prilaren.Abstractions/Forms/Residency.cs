/*
 * Signed so None is -1; Own is 0, and JointlyOwn comes last at 6.
 */
namespace Prilaren.Abstractions.Forms;

public enum Residency : sbyte
{
    None = -1,
    Own = 0,
    Buying = 1,
    Renting = 2,
    FreeAccommodation = 3,
    Lease = 4,
    BoardingAndLodging = 5,
    JointlyOwn = 6,
}
