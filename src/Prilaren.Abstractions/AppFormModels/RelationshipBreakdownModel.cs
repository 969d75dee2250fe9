/*
 * Holds the relationship breakdown answers for protobuf-net. Most answers are nullable so an
 * unanswered question stays distinct from a no, while the three employment-effect flags are plain
 * bools defaulting to false.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.AppFormModels;

/// <summary>
/// Protobuf contract for the relationship breakdown section. Never renumber or reuse a field.
/// </summary>
[ProtoContract]
public class RelationshipBreakdownModel
{
    [ProtoMember(1)] public DateTime? DateBreakdownOccur { get; set; }
    [ProtoMember(2)] public bool? IsChildSupportBeingPaid { get; set; }
    [ProtoMember(3)] public bool? IsAdditionalDebt { get; set; }
    /// <summary>
    /// Left null when no amount was given; nothing in the type ties it to IsAdditionalDebt.
    /// </summary>
    [ProtoMember(4)] public double? AdditionalDebtAmount { get; set; }
    [ProtoMember(5)] public bool? IsHigherLivingCost { get; set; }
    [ProtoMember(6)] public bool? IsAffectEmployment { get; set; }
    [ProtoMember(7)] public bool IsLostEmployment { get; set; }
    [ProtoMember(8)] public bool IsLostSecondJob { get; set; }
    [ProtoMember(9)] public bool IsIncomeReduction { get; set; }
    [ProtoMember(10)] public bool? IsAdditionalFinancialResponsibilities { get; set; }
    [ProtoMember(11)] public bool? IsOnGoingLegalDisputesAndCost { get; set; }
}
