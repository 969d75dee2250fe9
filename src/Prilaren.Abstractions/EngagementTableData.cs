/*
 * Protobuf message carrying one page of debtor rows, a total count, the table state and per-group
 * counts.
 */
using ProtoBuf;

namespace Prilaren.Abstractions;

[ProtoContract]
public class EngagementTableData
{
    /// <summary>
    /// Tag 2 although declared first: the tags, not the member order, fix the wire layout.
    /// </summary>
    [ProtoMember(2)]
    public int Count { get; set; }
    
    [ProtoMember(1)]
    public List<Dtos.ReviveDebtorDto> Items { get; set; } = new();
    
    [ProtoMember(3)]
    public EngagementTableState TableState { get; set; } = new();
    
    [ProtoMember(4)]
    public Dictionary<string, int> ConsultantGroupsCount { get; set; } = new();
    
    [ProtoMember(5)]
    public Dictionary<Dictionary<StatusLstId, GarraVio>, int> FolderStatusGroupsCount { get; set; } = new();
}
