/*
 * Small enums for credential setup, time state and the second-factor channel, plus an interface
 * for a compliance item with its verification status and an optional linked entity.
 */
using System.ComponentModel.DataAnnotations;
using Prilaren.Abstractions.Enums;

namespace Prilaren.Abstractions.Dtos;

public enum CredentialsSetup : byte
{
    None            = 0,
    SetPassword     = 1,
	CurrentlyLoggingIn = 2,
	Other              = 3,
	Verified           = 4,
	MfAInviteRecorded  = 5,
}

/// <summary>
/// The zero value is Upcoming, so an unset State reads as Upcoming; there is no None member.
/// </summary>
public enum State : byte
{
	Upcoming = 0,
	Current  = 1,
	Past     = 2,
}

public enum TwoFactorType : byte
{ 
    None    = 0,
    SMS     = 1,
    Email   = 2,
}

public interface IComplianceVerification
{
	ComplianceItem						ItemName   { get; set; }
    VerificationStatus					Status     { get; set; }
    /// <summary>
    /// Nullable, so an item can carry no linked entity.
    /// </summary>
    Guid? LinkedEntityId { get; set; }
}
