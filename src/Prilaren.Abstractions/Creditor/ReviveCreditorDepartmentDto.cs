/*
 * A department under a creditor entity, holding its portal account ids, contacts and expanded
 * proposals. Editing has no ProtoMember, so it stays local to the instance and is never
 * serialized. The lists use tags 100 to 102 and start empty.
 */
using System.Diagnostics;
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.Dtos;
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor;

/// <summary>
/// This is Portal's Department
/// This contains Portal_Accounts, Prilaren_Contacts
/// </summary>
[DebuggerDisplay("{Name}")]
[ProtoContract]
public class ReviveCreditorDepartmentDto
{
    // For editing names
    public bool Editing { get; set; }

    /// <summary>
    /// DepartmentId has a public setter, while Name is init-only.
    /// </summary>
    [ProtoMember(1)]
    public Guid DepartmentId { get; set; }

    [ProtoMember(2)]
    public string Name { get; init; }

    [ProtoMember(100)]
    public List<IdDto> PortalAccounts { get; init; } = [];

    [ProtoMember(101)]
    public List<CreditorContactDto> PrilarenContacts { get; init; } = [];

    [ProtoMember(102)]
    public List<ProposalExpandedDto> Proposals { get; init; } = [];
}
