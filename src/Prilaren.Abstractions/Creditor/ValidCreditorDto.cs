using System.Diagnostics;
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor;

// Used for reassigning accounts to the same creditor.
// Gets dept users from users created by itself (by same parent creditor entity)
[DebuggerDisplay("{DisplayName} {CreditorCntId}:{BusinessName} : {Email}")]
[ProtoContract]
public class ValidCreditorDto
{
    /// <summary>
    /// Only DisplayName and CreditorCntId are protobuf members; the remaining properties are
    /// dropped when serialized with protobuf-net.
    /// </summary>
    [ProtoMember(1)]
    public required string DisplayName { get; init; }

    [ProtoMember(2)]
    public required int CreditorCntId { get; init; }

    /// <summary>
    /// Required at construction yet not serialized, so a protobuf round trip leaves this as
    /// Guid.Empty.
    /// </summary>
    public required Guid DepartmentId { get; init; }

    public Guid DividendUserId { get; init; }

    public string Email { get; init; }

    public required string LoaEmail { get; init; }

    public required int AFSAId { get; init; }

    public required string BusinessName { get; init; }
}
