// PropertyGenerator: ProtoContract, Cast.. 

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using NegotiationOutcome = Prilaren.Abstractions.Outcome;
using CsvHelper.Configuration.Attributes;

namespace Prilaren.Abstractions.Dtos
{
    /// <summary>
    /// Serialized by protobuf as a subtype of InformalCreditorDto, which registers it under tag 50.
    /// Its own members use tags 2 to 6 and 51.
    /// </summary>
    [ProtoContract]
    [DebuggerDisplay("{" + nameof(CreditorName) + "}")]
    public class CreditorDto : InformalCreditorDto
    {
        /// <summary>
        /// ClnFldId has no ProtoMember, so protobuf messages never carry it either.
        /// </summary>
        [Ignore] // Can't do in CsvHelper.
        public int ClnFldId { get; init; }
        
        /// <summary>
        /// AccountNumber, PaymentsMade and BalanceToBePaid have setters because
        /// CreditorSummaryDto.DoAllCalculations rewrites them in place.
        /// </summary>
        [ProtoMember(2)]
        public string AccountNumber { get; set; } = default!;
        [ProtoMember(3)]
        public bool IsJointDebt { get; init; }
        [ProtoMember(4)]
        public decimal OwedBeforeDA { get; init; }
        [ProtoMember(5)]
        public decimal OwedAfterDA { get; set; }
        [ProtoMember(6)]
        public decimal BalanceToBePaid { get; set; }
        [ProtoMember(51)]
        public decimal PaymentsMade { get; set; }
        
        /// <summary>
        /// PercentageOfTotalDebt is a fraction from 0 to 1 of the summed OwedAfterDA, not a value
        /// out of 100. It stays null until DoAllCalculations runs, and protobuf doesn't carry it.
        /// </summary>
        [Ignore]
        public decimal? PercentageOfTotalDebt { get; set; }
    };

    /// <summary>
    /// ProtoInclude lets a CreditorDto travel through an InformalCreditorDto reference and come
    /// back as the derived type. Tag 50 must not clash with the base tags 1, 7 and 8.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(50, typeof(CreditorDto))]
    public class InformalCreditorDto
    {
        [ProtoMember(1)]
        [MaxLength(200)]
        public string CreditorName { get; init; } = default!;
        [ProtoMember(7)]
        public bool IsInterestFrozen { get; init; } = default!;
        [ProtoMember(8)]
        [Name("Negotiation Outcome")]
        public Outcome Outcome { get; set; }

        /// <summary>
        /// NegotiationOutcome is typed through the alias of Prilaren.Abstractions.Outcome. It is a
        /// separate value from Outcome and is neither serialized nor written to CSV.
        /// </summary>
        [Ignore]
        public NegotiationOutcome NegotiationOutcome { get; init; }
        [Ignore]
        public bool IsTemporaryArrangement { get; init; }
        [Ignore]
        public bool IsFinalized { get; init; }
        [Ignore]
        public bool IsExcluded { get; init; }
        /// <summary>
        /// HasTempOrPending reads Outcome only, not NegotiationOutcome. NotMapped keeps it out of
        /// database mapping.
        /// </summary>
        [Ignore]
        [NotMapped]
        public bool HasTempOrPending => Outcome is Outcome.TemporaryArrangement or Outcome.Pending;
    }
}
