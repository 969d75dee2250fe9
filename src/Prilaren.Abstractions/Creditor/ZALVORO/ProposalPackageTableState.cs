/*
 * Paging, sort, search and status filter for the proposal package table. Unlike
 * ProposalTableState, it filters by a list of statuses.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor.ZALVORO;

[ProtoContract]
public class ProposalPackageTableState
{
    [ProtoMember(1)]
    public int Page { get; init; }

    [ProtoMember(2)]
    public int PageSize { get; init; }

    [ProtoMember(3)]
    public ZALVOROField? SortField { get; init; }

    [ProtoMember(4)]
    public bool SortDirection { get; init; }

    [ProtoMember(5)]
    public string SearchTerm { get; init; }

    [ProtoMember(6)]
    public List<StatusLstId> Statuses { get; init; } = [];
}
