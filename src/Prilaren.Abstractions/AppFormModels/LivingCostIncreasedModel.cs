/*
 * Records why and where an applicant's living costs rose, as a protobuf-net contract. It holds
 * cause flags with free text for other causes, cost-category flags with free text for other costs,
 * an IsStrugglingFinancially answer, and whether repayments were made before the rise.
 */
using Prilaren.Abstractions.Forms;
using ProtoBuf;

namespace Prilaren.Abstractions.AppFormModels;

[ProtoContract]
public class LivingCostIncreasedModel
{
    [ProtoMember(1)] public bool IsMedicalCircumstances { get; set; }
    [ProtoMember(2)] public bool IsBirthOfChild { get; set; }
    [ProtoMember(3)] public bool IsRelationshipBreakdown { get; set; }
    [ProtoMember(4)] public bool IsHouseholdCompositionChange { get; set; }
    [ProtoMember(5)] public bool IsInflation { get; set; }
    [ProtoMember(6)] public bool IsOtherReason { get; set; }
    [ProtoMember(7)] public string? OtherReasonDetails { get; set; }
    /// <summary>
    /// A second group of flags, for which costs rose, kept separate from the cause flags above;
    /// each can be set independently.
    /// </summary>
    [ProtoMember(8)] public bool IsRent { get; set; }
    [ProtoMember(9)] public bool IsMortgageRepayments { get; set; }
    [ProtoMember(10)] public bool IsFood { get; set; }
    [ProtoMember(11)] public bool IsEssentialService { get; set; }
    [ProtoMember(12)] public bool IsTransport { get; set; }
    [ProtoMember(13)] public bool IsChildSupport { get; set; }
    [ProtoMember(14)] public bool IsChildCosts { get; set; }
    [ProtoMember(15)] public bool IsOtherCosts { get; set; }
    [ProtoMember(16)] public string? OtherCostsDetails { get; set; }
    [ProtoMember(17)] public IsStrugglingFinancially IsStrugglingFinancially { get; set; }
    [ProtoMember(18)] public bool? IsRepaymentsBeforeIncrease { get; set; }
}
