/*
 * A creditor entity keyed by a HubSpot company id, grouping its departments and master account
 * ids. Both lists start empty and use tags 100 and 101.
 */
using System.Diagnostics;
using Prilaren.Abstractions.Dtos;
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor;

/// <summary>
/// This is Portal's Entity
/// This contains Dept and Master_Accounts
/// </summary>
[DebuggerDisplay("{Name} : {HubSpotCompanyId}")]
[ProtoContract]
public class ReviveCreditorEntityDto
{
    [ProtoMember(1)]
    public long HubSpotCompanyId { get; init; }

    [ProtoMember(2)]
    public string Name { get; init; }

    [ProtoMember(100)]
    public List<ReviveCreditorDepartmentDto> Departments { get; init; } = [];

    [ProtoMember(101)]
    public List<IdDto> MasterAccounts { get; init; } = [];
}
