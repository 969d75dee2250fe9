// PropertyGenerator: ProtoContract

using Prilaren.Abstractions.Enums;

namespace Prilaren.Abstractions.Dtos;

/// <summary>
/// Paged, sorted and filtered query for LOAs. A null SortLabel means no sort field was chosen, and
/// Page and PageSize have no range checks here.
/// </summary>
[ProtoContract]
public class GetLoasRequest
{
    [ProtoMember(1)]
    public int Page { get; set; }

    [ProtoMember(2)]
    public int PageSize { get; set; }

    [ProtoMember(3)]
    public LoaField? SortLabel { get; set; }

    [ProtoMember(4)]
    public bool SortAscending { get; set; } = default!;

    [ProtoMember(5)]
    public string? SearchTerm { get; set; }

    /// <summary>
    /// The required modifier forces code that creates the request to set FilterStatuses in its
    /// object initializer.
    /// </summary>
    [ProtoMember(6)]
    public required List<LoaStatus> FilterStatuses { get; set; }
}

[ProtoContract]
public class SendAllLoaRequests
{
    /// <summary>
    /// LoaRequests starts null, not empty, so it must be assigned before enumeration.
    /// </summary>
    [ProtoMember(1)]
    public List<SendLoaRequest> LoaRequests { get; set; } = default!;
}

/// <summary>
/// Tenant and IsSecured must be set at creation. DebtId and DebtGuid are both optional, and neither
/// is required here.
/// </summary>
[ProtoContract]
public class SendLoaRequest
{
    [ProtoMember(1)]
    public required GarraVio Tenant { get; set; }

    [ProtoMember(2)]
    public int? DebtId { get; set; }

    [ProtoMember(3)]
    public required bool IsSecured { get; set; }

    [ProtoMember(4)]
    public Guid? DebtGuid { get; set; }
}
