/*
 * Byte-sized Loa lifecycle states; None, the default, comes before Pending at 1.
 */
namespace Prilaren.Abstractions.Enums;

public enum LoaStatus : byte
{
    None = 0,
    Pending = 1,
    Confirmed = 2,
    Rejected = 3,
    Revoked = 4,
    IncorrectCreditor = 5,
    Finalised = 6,
}
