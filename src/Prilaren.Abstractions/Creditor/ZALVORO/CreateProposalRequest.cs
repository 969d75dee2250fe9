/*
 * One proposal inside a plan creation request. It addresses a single account with a decimal offer
 * and unsecured debt, and routes it to a creditor entity name, department, dividend user and
 * email.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor.ZALVORO;

[ProtoContract]
public class CreateProposalRequest
{
    [ProtoMember(1)]
    public string AccountNumber { get; init; }

    [ProtoMember(2)]
    public decimal OfferAmount { get; init; }

    [ProtoMember(3)]
    public decimal UnsecuredDebt { get; init; }

    [ProtoMember(4)]
    public string CreditorEntityName { get; init; }

    [ProtoMember(5)]
    public Guid CreditorDepartmentId { get; init; }

    [ProtoMember(6)]
    public Guid DividendUserId { get; init; }

    [ProtoMember(7)]
    public string CreditorEmail { get; init; }
}
