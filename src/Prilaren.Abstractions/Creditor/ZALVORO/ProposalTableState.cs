/*
 * Paging, sort and search state for the proposal table, with a single response outcome and an
 * admin flag.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor.ZALVORO;

[ProtoContract]
public class ProposalTableState
{
    [ProtoMember(1)]
    public int Page { get; init; }

    [ProtoMember(2)]
    public int PageSize { get; init; }

    [ProtoMember(3)]
    public ZALVOROField? SortField { get; init; }

    [ProtoMember(4)]
    public bool SortDirection { get; init; }

    [ProtoMember(6)]
    public string SearchTerm { get; init; }

    /// <summary>
    /// Holds one outcome rather than a list, so it filters by a single response type at a time.
    /// </summary>
    [ProtoMember(7)]
    public ProposalResponseType SelectedProposalOutcome { get; init; }

    [ProtoMember(8)]
    public bool IsAdmin { get; init; }
}
