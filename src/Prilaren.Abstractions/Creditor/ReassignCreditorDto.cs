/*
 * Moves a list of debtor accounts from one creditor contact to another. Both contacts are required
 * when the object is created.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor;

[ProtoContract]
public class ReassignCreditorDto
{
    [ProtoMember(1)]
    public required CreditorContactDto NewCreditor { get; init; }

    [ProtoMember(2)]
    public required CreditorContactDto OldCreditor { get; init; }

    [ProtoMember(3)]
    public List<CreditorsDebtorDto> Accounts { get; init; } = [];
}
