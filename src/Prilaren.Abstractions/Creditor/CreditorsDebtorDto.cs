using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Forms;
using ProtoBuf;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;

namespace Prilaren.Abstractions.Creditor
{
    /// <summary>
    /// Represents the detailed profile of a debtor as viewed from a creditor's perspective, including their personal identity, contact information, financial summary, and administrative status.
    /// This contract is optimized for Protobuf serialization.
    /// </summary>
    [ProtoContract]
    [DebuggerDisplay("{FullName()} : {AccountNumber}")]
    public class CreditorsDebtorDto : AccountDto
    {
        /// <summary>
        /// Gets or sets the primary identifier for the records.
        /// </summary>
        [ProtoMember(1)]
        public IdDto Id { get; init; } = new();

        /// <summary>
        /// Gets the unique identifier of the creditor contact within the Prilaren system.
        /// </summary>
        [ProtoMember(100)]
        public int CreditorCntId { get; init; }

        /// <summary>
        /// Gets the unique identifier of the creditor account within the Prilaren system.
        /// </summary>
        [ProtoMember(102)]
        public int DAAccCrdId { get; init; }

        /// <summary>
        /// Gets the multi-tenancy context associated with the client.
        /// </summary>
        [ProtoMember(5)]
        public GarraVio Tenant { get; init; }

        /// <summary>
        /// Concatenates the first, middle, and last names into a single formatted string.
        /// </summary>
        public string FullName()
        {
            // Only a null middle name drops the middle part. An empty string middle name still
            // takes the interpolated branch, which gives two spaces between the names, for example
            // "Jane  Smith". A full middle name gives "Jane Ann Smith". The DebuggerDisplay
            // attribute calls this method, so it must stay parameterless and free of side effects.
            // The first and last names are required members, but null can still reach them through
            // deserialization. When that happens, concatenation turns null into an empty text, so
            // the result can start or end with a space. Note that protobuf field numbers on this
            // type are not sequential, and the base class contributes more members. New members
            // must take numbers that no existing member and no base class member uses. Reusing or
            // changing a number would break the decoding of payloads that were already serialized.
            if (MiddleName is null)
                return FirstName + " " + LastName;
            else
                return $"{FirstName} {MiddleName} {LastName}";
        }

        /// <summary>
        /// Gets the primary given name of the client.
        /// </summary>
        [ProtoMember(2)]
        [MaxLength(80)]
        public required string FirstName { get; set; }

        /// <summary>
        /// Gets the middle name(s) of the client, if applicable.
        /// </summary>
        [ProtoMember(3)]
        [MaxLength(80)]
        public string? MiddleName { get; set; }

        /// <summary>
        /// Gets the principal family name or surname of the client.
        /// </summary>
        [ProtoMember(4)]
        [MaxLength(80)]
        public required string LastName { get; set; }

        /// <summary>
        /// Gets the description or type of the debt solution associated with the client.
        /// </summary>
        [ProtoMember(101)]
        public ReviveSuggestion Solution { get; init; }

        /// <summary>
        /// Gets the current status of the debt review application.
        /// </summary>
        [ProtoMember(13)]
        public StatusLstId Status { get; init; }

        /// <summary>
        /// Gets or sets the frequency with which dividends are paid.
        /// </summary>
        [ProtoMember(16)]
        public Frequency DividendFrequency { get; set; }

        /// <summary>
        /// Gets the date associated with the AFSA application approval.
        /// </summary>
        [ProtoMember(14)]
        [Column(TypeName = "date")]
        public DateTime? AFSADateApproved { get; init; }

        /// <summary>
        /// Gets the date of the last dividend payment.
        /// </summary>
        [ProtoMember(15)]
        [Column(TypeName = "date")]
        public DateTime? DatePreviousDividend { get; init; }

        /// <summary>
        /// Gets the date the dividend was set to active.
        /// </summary>
        [ProtoMember(24)]
        [Column(TypeName = "date")]
        public DateTime? DateSetActive { get; init; }

        /// <summary>
        /// Gets the scheduled date for the next dividend payment.
        /// </summary>
        [ProtoMember(17)]
        [Column(TypeName = "date")]
        public DateTime? DateNextDividend { get; init; }

        /// <summary>
        /// Gets the date on which the debt review was finalized.
        /// </summary>
        [ProtoMember(18)]
        [Column(TypeName = "date")]
        public DateTime? FinalizedDate { get; init; }

        /// <summary>
        /// Gets the percentage rate at which dividends are proposed or paid.
        /// </summary>
        [ProtoMember(19)]
        public double PercentageProposedDividend { get; init; }

        /// <summary>
        /// Gets the date from which the three-month arrears period is calculated.
        /// </summary>
        [ProtoMember(20)]
        [Column(TypeName = "date")]
        public DateTime? Arrears3MonthDate { get; init; }

        /// <summary>
        /// Gets the date of the customer's most recent payment.
        /// </summary>
        [ProtoMember(21)]
        [Column(TypeName = "date")]
        public DateTime? CustomerPreviousPaymentDate { get; init; }

        /// <summary>
        /// Gets the amount of the customer's most recent payment.
        /// </summary>
        [ProtoMember(22)]
        public double CustomerPreviousPaymentAmount { get; init; }

        /// <summary>
        /// Gets or sets the calculated financial summary based on database queries.
        /// </summary>
        [ProtoMember(1000)]
        public SummaryDto? SummaryCalculated { get; set; }

        /// <summary>
        /// Gets or sets the debtor-provided financial summary.
        /// </summary>
        [NotMapped]
        [ProtoMember(2000)]
        public DebtorSummaryDto? DebtorSummary { get; set; }

        /// <summary>
        /// Gets the raw summary query data before conversion to the DTO.
        /// </summary>
        [NotMapped]
        public SummaryQuery? SummaryRaw { get; init; }

        /// <summary>
        /// Gets the raw dividend frequency string before conversion to the <see cref="DividendFrequency"/> enum.
        /// </summary>
        [NotMapped]
        public string? DividendFreqRaw { get; init; }
    }
}
