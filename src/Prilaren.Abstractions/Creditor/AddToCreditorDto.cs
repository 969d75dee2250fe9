/*
 * Request naming an id to add to or remove from a creditor department under a given creditor
 * entity.
 */
using Prilaren.Abstractions.Dtos;
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor;

[ProtoContract]
public class AddToCreditorDto
{
    // User dto
    [ProtoMember(1)]
    public IdDto ToAddOrRemove { get; init; } = new();

    [ProtoMember(2)]
    public ReviveCreditorDepartmentDto CreditorDepartment { get; init; } = new();

    [ProtoMember(3)]
    public long CreditorEntityId { get; init; }
}
