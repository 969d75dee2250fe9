// PropertyGenerator: ProtoContract


namespace Prilaren.Abstractions.Dtos;

/// <summary>
/// The debugger display shows the solution, the envelope id and the signing token.
/// </summary>
[ProtoContract]
[DebuggerDisplay("{" + nameof(Solution) + "} : {" + nameof(EnvelopeId) + "} {" + nameof(SigningToken) + "}")]
public class EnvelopeDto
{
    [ProtoMember(1)]
    public Guid EnvelopeId { get; set; }

    [ProtoMember(2)]
    public Guid RecipientId { get; set; }

    [ProtoMember(3)]
    public ReviveSuggestion Solution { get; set; }

    [ProtoMember(4)]
    public string SigningToken { get; set; } = default!;

    /// <summary>
    /// SigningTokenExpiration is nullable, so null means no expiry value was supplied.
    /// </summary>
    [ProtoMember(5)]
    public DateTime? SigningTokenExpiration { get; set; } = default!;

    [ProtoMember(6)]
    public bool IsActive { get; set; }

    /// <summary>
    /// Completed and Declined are separate nullable timestamps. Nothing here prevents both from
    /// being set, or requires DeclinedReason when Declined is set.
    /// </summary>
    [ProtoMember(7)]
    public DateTime? Completed { get; set; }

    [ProtoMember(8)]
    public DateTime? Declined { get; set; }

    [ProtoMember(9)]
    public string? DeclinedReason { get; set; } = default!;

    /// <summary>
    /// Marks an envelope for the temporary hardship plan's documents.
    /// </summary>
    [ProtoMember(10)]
    public bool IsQueenStreet { get; set; }
}
