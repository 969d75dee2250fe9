using ProtoBuf;
using System.Collections.Generic;

namespace Prilaren.Abstractions.Creditor
{
    /// <summary>
    /// Represents the essential information required for a creditor to authenticate and initialise their session within the Prilaren platform.
    /// This contract is optimized for Protobuf serialization to ensure efficient data transmission.
    /// </summary>
    [ProtoContract]
    public class CreditorLoginDataDto
    {
        /// <summary>
        /// Gets the name of the creditor associated with the login.
        /// </summary>
        [ProtoMember(1)]
        public string? CreditorName { get; init; }

        /// <summary>
        /// Gets the email address of the creditor associated with the login.
        /// </summary>
        [ProtoMember(2)]
        public string? CreditorEmail { get; init; }

        /// <summary>
        /// Gets the phone number of the creditor associated with the login.
        /// </summary>
        [ProtoMember(3)]
        public string? CreditorPhone { get; init; }

        /// <summary>
        /// Gets the collection of departments associated with the creditor.
        /// </summary>
        [ProtoMember(4)]
        public List<ReviveCreditorDepartmentDto> CreditorDepartments { get; init; } = [];

        /// <summary>
        /// Gets the current summary of the creditor's status or information.
        /// </summary>
        [ProtoMember(6)]
        public CreditorsDebtorDto? CurrentSummary { get; set; }

        /// <summary>
        /// Gets a list of column presets configured for the user.
        /// </summary>
        [ProtoMember(8)]
        public List<ColumnPresetDto> ColumnPresets { get; set; } = [];

        /// <summary>
        /// Gets a value indicating whether the customer has accepted the current disclaimer.
        /// </summary>
        [ProtoMember(100)]
        public bool AcceptedDisclaimer { get; init; }
    }
}
