/*
 * Protobuf-serialisable search, paging, sort and filter settings for the engagement table;
 * EngagementTableData carries one as TableState.
 */
using ProtoBuf;

namespace Prilaren.Abstractions;

[ProtoContract]
public class EngagementTableState
{
    [ProtoMember(1)]
    public string? SearchTerm { get; set; }
    
    [ProtoMember(2)]
    public int CurrentPage { get; set; }
    
    [ProtoMember(3)]
    public int PageSize { get; set; }
    
    [ProtoMember(4)]
    public int DebtAgreementsIndex { get; set; }
    
    [ProtoMember(5)]
    public int InformalAgreementsIndex { get; set; }
    
    [ProtoMember(6)]
    public bool SortDirection { get; set; }
    
    [ProtoMember(7)]
    public EngagementSort SortBy { get; set; }
    
    /// <summary>
    /// Tag 11 sits before tags 8–10 in the source; renumbering any tag would break reading data
    /// serialised under the old numbers.
    /// </summary>
    [ProtoMember(11)]
    public bool IsEnd { get; set; }
    
    [ProtoMember(8)]
    public List<ReviveSuggestion> SelectedSolutions { get; set; } = new();
    
    [ProtoMember(9)]
    public List<string> SelectedConsultants { get; set; } = new();
    
    /// <summary>
    /// Filter selection held as a dictionary, so each StatusLstId key can appear only once.
    /// </summary>
    [ProtoMember(10)]
    public Dictionary<StatusLstId, GarraVio> SelectedFolderStatuses { get; set; } = new();
}
