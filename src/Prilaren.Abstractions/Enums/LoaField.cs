/*
 * Byte codes for Loa fields, from None at 0 through ConfirmationDate at 8.
 */
namespace Prilaren.Abstractions.Enums;

public enum LoaField : byte
{
    None = 0,
    FullName = 1,
    AccountNumber = 2,
    StartDate = 3,
    Status = 4,
    Voting = 5,
    CreditorName = 6,
    Duration = 7,
    ConfirmationDate = 8,
}
