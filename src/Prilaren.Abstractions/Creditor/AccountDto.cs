/*
 * Protobuf contract for one creditor account row shown against a debtor, carrying names and the
 * owed and dividend figures. CreditorsDebtorDto is registered as a subtype under tag 1, so a
 * derived instance round-trips as that type, and the members here start at tag 6.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using CsvHelper.Configuration.Attributes;
using Prilaren.Abstractions.Dtos;
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor;

/// <summary>
/// Creditor information for a Debtor.
/// Used in Portal Creditor table.
/// </summary>
[DebuggerDisplay("{CreditorName} : {AccountNumber}")]
[ProtoContract, ProtoInclude(1, typeof(CreditorsDebtorDto))]
public class AccountDto
{
    /// <summary>
    /// MaxLength is a DataAnnotations limit and applies only where those attributes are validated.
    /// </summary>
    [MaxLength(200)]
    [ProtoMember(6)]
    public required string CreditorName { get; init; }

    [ProtoMember(7), MaxLength(100)]
    public required string AccountNumber { get; set; }

    [ProtoMember(8)]
    public double OwedBeforeDA { get; init; }

    [ProtoMember(9)]
    public double OwedAfterDA { get; init; }

    [ProtoMember(10)]
    public double PercentageOfTotalOwed { get; init; }

    [ProtoMember(11)]
    public double DividendsPaid { get; init; }

    [ProtoMember(12)]
    public double DividendBalanceRemaining { get; init; }

    /// <summary>
    /// CsvHelper reads and writes this member under the column header CSV.
    /// </summary>
    [Name("CSV")]
    [ProtoMember(23)]
    public InformalCreditorDto InformalCreditor { get; init; }
}
