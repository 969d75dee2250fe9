/*
 * Pairs one debtor row with the creditor table state in effect.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor;

[ProtoContract]
public class LoadDebtorDto
{
    [ProtoMember(1)]
    public CreditorsDebtorDto Debtor { get; init; }

    [ProtoMember(2)]
    public CreditorTableState Table { get; init; }
}
