// PropertyGenerator: ProtoContract

namespace Prilaren.Abstractions.Dtos;

/// <summary>
/// One status entry for a client folder at a moment in time, with free-text notes. DAAcc nests a
/// SummaryDto under tag 7.
/// </summary>
[ProtoContract]
public class FolderStatusDto
{
    [ProtoMember(1)]
    public int ClnFldId { get; init; }

    [ProtoMember(2)]
    public StatusLstId Status { get; init; }

    [ProtoMember(3)]
    public DateTime When { get; init; }

    [ProtoMember(4)]
    public string Notes { get; init; } = default!;

    [ProtoMember(7)]
    public SummaryDto DAAcc { get; init; } = default!;
}
