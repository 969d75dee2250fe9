/*
 * One page of creditor table rows, with TotalItems carried separately for paging.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor;

[ProtoContract]
public class CreditorTableData
{
    [ProtoMember(1)]
    public List<CreditorsDebtorDto> Items { get; init; } = [];

    [ProtoMember(2)]
    public int TotalItems { get; init; }
}
