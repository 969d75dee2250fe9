using Prilaren.Abstractions.Enums;
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos;

/// <summary>
/// DTO for adding a new compliance note.
/// </summary>
[ProtoContract]
public class AddComplianceNoteDto
{
    /// <summary>
    /// The compliance item this note relates to.
    /// </summary>
    [ProtoMember(1)]
    public required ComplianceItem ItemName { get; init; }

    /// <summary>
    /// Verification status to set alongside the note.
    /// </summary>
    [ProtoMember(2)]
    public VerificationStatus? Status { get; init; }

    /// <summary>
    /// ID of the specific entity this note is linked to.
    /// </summary>
    [ProtoMember(3)]
    public Guid? LinkedEntityId { get; init; }

    /// <summary>
    /// The text content of the note.
    /// </summary>
    [ProtoMember(4)]
    public required string NoteText { get; init; }
}
