/*
 * Byte-sized state of a creditor badge; Pending at 0 is also the default.
 */
namespace Prilaren.Abstractions.Enums;

public enum CreditorBadgeStatus : byte
{
    Pending = 0,
    LoaSent = 1,
    ChangedCreditor = 2,
}
