/*
 * One creditor's proposal on an account: offer, unsecured debt, response, rejection reason,
 * payment details and voting date. ProposalExpandedDto is registered as a subtype under tag 100.
 */
using System.Diagnostics;
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor.ZALVORO;

[DebuggerDisplay("{ProposalResponse}: {CreditorName}")]
[ProtoContract, ProtoInclude(100, typeof(ProposalExpandedDto))]
public class ProposalDto
{
    /// <summary>
    /// A const, so its value is compiled into every caller that reads it.
    /// </summary>
    public const int RejectedReasonMaxLength = 500;

    [ProtoMember(1)]
    public Guid Id { get; set; }

    [ProtoMember(2)]
    public string CreditorName { get; set; }

    [ProtoMember(3)]
    public string AccountNumber { get; set; }

    [ProtoMember(4)]
    public decimal OfferAmount { get; set; }

    [ProtoMember(5)]
    public ProposalResponseType Response { get; set; }

    [ProtoMember(6)]
    public decimal UnsecuredDebt { get; set; }

    [ProtoMember(7)]
    public string RejectedReason { get; set; }

    /// <summary>
    /// Init-only and starts as a new empty instance; AcceptedProposalValidator checks it.
    /// </summary>
    [ProtoMember(8)]
    public PaymentAccountDto PaymentDetails { get; init; } = new();

    [ProtoMember(9)]
    public Guid CreditorDepartmentId { get; set; }

    [ProtoMember(10)]
    public DateTime? VotingDate { get; set; }
}
