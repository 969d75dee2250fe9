using ProtoBuf;

namespace Prilaren.Abstractions.Creditor
{
    /// <summary>
    /// Represents the detailed contact information for a creditor within the Prilaren platform.
    /// This contract is optimized for Protobuf serialization.
    /// </summary>
    [ProtoContract]
    public class CreditorContactDto
    {
        /// <summary>
        /// Gets the unique identifier for the creditor contact.
        /// </summary>
        [ProtoMember(1)]
        public int CntId { get; init; }

        /// <summary>
        /// Gets the multi-tenancy context associated with this creditor.
        /// </summary>
        [ProtoMember(2)]
        public GarraVio Tenant { get; init; }

        /// <summary>
        /// Gets the email address of the creditor.
        /// </summary>
        [ProtoMember(5)]
        public string Email { get; set; } = string.Empty;

        /// <summary>
        /// Gets the official business name of the creditor.
        /// </summary>
        [ProtoMember(6)]
        public string BusinessName { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the total count of customers associated with this creditor.
        /// </summary>
        [ProtoMember(3)]
        public int CustomersCount { get; set; }

        /// <summary>
        /// Gets or sets the count of customers currently active.
        /// </summary>
        [ProtoMember(4)]
        public int ActiveCustomersCount { get; set; }

        /// <summary>
        /// Gets or sets the Australian Business Number (ABN).
        /// </summary>
        [ProtoMember(7)]
        public string? ABN { get; set; }

        /// <summary>
        /// Gets or sets the total count of accounts.
        /// </summary>
        [ProtoMember(8)]
        public int AccountsCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the creditor's state is currently active.
        /// </summary>
        [ProtoMember(9)]
        public bool IsActive { get; set; }

        /// <summary>
        /// Gets or sets the count of accounts currently marked as Active.
        /// </summary>
        [ProtoMember(10)]
        public int ActiveAccountsCount { get; set; }

        /// <summary>
        /// Gets or sets the email address used for Letter of Authority (LOA) notifications.
        /// </summary>
        [ProtoMember(11)]
        public required string LoaEmail { get; set; }

        /// <summary>
        /// Gets or sets the numerical identifier for the AFSA provider.
        /// </summary>
        [ProtoMember(12)]
        public required int AFSAId { get; set; }
    }
}
