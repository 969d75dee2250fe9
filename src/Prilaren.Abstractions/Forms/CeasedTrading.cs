/*
 * Signed byte, so None can be -1 and 0 is left to name a real answer.
 */
namespace Prilaren.Abstractions.Forms;

public enum CeasedTrading : sbyte
{
    None = -1,
    CeasedNotUnderAdministration = 0,
    CeasedUnderAdministration = 1,
    NotCeasedTrading = 2,
}
