/*
 * Byte business structure; None is 0 and therefore the default.
 */
namespace Prilaren.Abstractions.Forms;

public enum IsBusiness : byte
{
    None = 0,
    SoleTrader = 1,
    Partnership = 2,
    Company = 3,
    Trust = 4,
}
