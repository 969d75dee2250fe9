/*
 * Holds one applicant's addiction answers as a protobuf-net contract: which addictions apply,
 * whether help was sought and when support was received, and how the addiction affected work,
 * income, credit and relationships. ApplicationFormMultiSelectExtension turns its boolean flags
 * into display labels.
 */
using System;
using ProtoBuf;

namespace Prilaren.Abstractions.AppFormModels
{
    [ProtoContract]
    public class AddictionsModel
    {
        /// <summary>
        /// The ProtoMember numbers, not the property names, identify each field in serialized data,
        /// so changing or reusing a number stops earlier data from reading back into the same
        /// property.
        /// </summary>
        [ProtoMember(1)]
        public bool IsGambling { get; set; }
        [ProtoMember(2)]
        public bool IsAlcohol { get; set; }
        [ProtoMember(3)]
        public bool IsDrug { get; set; }
        [ProtoMember(4)]
        public bool IsOtherAddiction { get; set; }
        [ProtoMember(5)]
        public string? AddictionDetails { get; set; }
        /// <summary>
        /// These nullable answers, like the date below, can stay null, which keeps an unanswered
        /// question apart from an explicit false.
        /// </summary>
        [ProtoMember(6)]
        public bool? IsStruggling { get; set; }
        [ProtoMember(7)]
        public bool? IsSoughtHelp { get; set; }
        [ProtoMember(8)]
        public DateTime? DateReceivedSupport { get; set; }
        [ProtoMember(9)]
        public bool? IsRequireSupport { get; set; }
        [ProtoMember(10)]
        public bool IsLostEmployment { get; set; }
        [ProtoMember(11)]
        public bool IsIncomeReduction { get; set; }
        [ProtoMember(12)]
        public bool IsLostSecondJob { get; set; }
        [ProtoMember(13)]
        public bool IsOvercommitment { get; set; }
        [ProtoMember(14)]
        public bool IsRelationshipBreakdown { get; set; }
        [ProtoMember(15)]
        public bool IsOtherReason { get; set; }
        [ProtoMember(16)]
        public string? OtherReasonDetails { get; set; }
    }
}
