/*
 * Protobuf-serializable table results for proposals and plans, each holding a list of items, a
 * total count and counts per outcome group.
 */
using ProtoBuf;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Prilaren.Abstractions.Creditor.ZALVORO;

[ProtoContract]
public class ProposalTableData
{
    /// <summary>
    /// Wire tags define the format, not declaration order: Items is 1, TotalItems 2, the grouping
    /// 3, and changing a number breaks existing data. TotalItems is set independently of
    /// Items.Count.
    /// </summary>
    [ProtoMember(2)]
    public int TotalItems { get; set; }

    [ProtoMember(1)]
    public List<ProposalExpandedDto> Items { get; set; } = new List<ProposalExpandedDto>();

    [ProtoMember(3)]
    public List<ProposalsGroupByCount> TotalByOutcomeGrouping { get; set; } = new List<ProposalsGroupByCount>();
}

[ProtoContract]
public class ProposalPackageTableData
{
    [ProtoMember(2)]
    public int TotalItems { get; set; }

    [ProtoMember(1)]
    public List<PlanDto> Items { get; set; } = new List<PlanDto>();

    /// <summary>
    /// Init-only here, unlike the settable grouping in ProposalTableData.
    /// </summary>
    [ProtoMember(3)]
    public List<GroupByCountDto> TotalByOutcomeGrouping { get; init; } = new List<GroupByCountDto>();
}
