namespace Prilaren.Abstractions.Enums;

/// <summary>
/// Represents the verification status of a connection or entity
/// </summary>
public enum VerificationStatus : byte
{
    /// <summary>
    /// Zero is Pending, so a default value starts out unverified.
    /// </summary>
    Pending = 0,
    Verified = 1,
    Approved = 2,
    Unverified = 5,
    Undefined = 6,
    Rejected = 7,
}
