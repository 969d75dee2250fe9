// PropertyGenerator: ProtoContract


namespace Prilaren.Abstractions.Dtos
{
    /// <summary>
    /// Recipient-side envelope state. RecipientId is a string here but a Guid in EnvelopeDto, so
    /// moving between the two needs a conversion.
    /// </summary>
    [ProtoContract]
    public class EnvelopeRecipientDto
    {
        [ProtoMember(1)]
        public string RecipientId { get; set; } = default!;

        [ProtoMember(2)]
        public string SigningToken { get; set; } = default!;

        /// <summary>
        /// SigningTokenExpirationDate and Declined are null until a value is supplied.
        /// </summary>
        [ProtoMember(3)]
        public DateTime? SigningTokenExpirationDate { get; set; }

        [ProtoMember(4)]
        public DateTime? Declined { get; set; }
        [ProtoMember(5)]
        public string? DeclinedReason { get; set; } = default!;
    }
}
