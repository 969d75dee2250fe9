namespace Prilaren.Abstractions.Forms;

/// <summary>
/// The member values do not equal the numbers in the trailing notes. For example, Duplicate is 6
/// against 7, and NotRequired is 8 against 88. Translate between them rather than casting.
/// </summary>
public enum RapidIdStatus : byte
{
    None = 0,
    /// <summary>
    /// The note lists both 0 and 1 against Verified, while the member itself is 1.
    /// </summary>
    Verified = 1, // 0 or 1 Verified
    NotVerified = 2, // 2 Not Verified
    DocumentError = 3, // 3 Document Error
    ServerError = 4, // 4 Server Error
    InvalidInput = 5, // 5 Invalid Input
    Duplicate = 6, // 7 Duplicate
    RetryLimitExceeded = 7, // 77 Retry limit exceeded
    NotRequired = 8, // 88 No verification required
    OtherError = 9 // 99
}
