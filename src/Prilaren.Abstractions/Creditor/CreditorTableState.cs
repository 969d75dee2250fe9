/*
 * Paging, sort, filter, search and selection state for the creditor table, sent as a protobuf
 * message. LoadDebtorDto carries it alongside a debtor.
 */
using Prilaren.Abstractions.Forms;
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor;

[ProtoContract]
public class CreditorTableState
{
    [ProtoMember(1)]
    public int Page { get; init; }

    [ProtoMember(2)]
    public int PageSize { get; init; }

    [ProtoMember(3)]
    public CreditorField? SortField { get; init; }

    [ProtoMember(4)]
    public bool SortDirection { get; init; }

    /// <summary>
    /// Status filter values are held as plain ints and start as an empty list.
    /// </summary>
    [ProtoMember(5)]
    public List<int> StatusFilter { get; init; } = [];

    [ProtoMember(6)]
    public string SearchTerm { get; init; }

    /// <summary>
    /// Selected creditors are held as int ids and start as an empty list.
    /// </summary>
    [ProtoMember(7)]
    public List<int> SelectedCreditors { get; init; } = [];

    /// <summary>
    /// A single status value, separate from the StatusFilter list above.
    /// </summary>
    [ProtoMember(8)]
    public StatusLstId StatusFilterOld { get; init; }

    [ProtoMember(9)]
    public PortalUser LoginMode { get; init; }

    [ProtoMember(10)]
    public ReviveSuggestion Solution { get; init; }
}
