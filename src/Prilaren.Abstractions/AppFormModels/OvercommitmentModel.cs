/*
 * Holds the applicant's answers about what led to overcommitment as independent yes/no flags, any
 * number of which may be true at once, serialised by protobuf-net under the member numbers below.
 * Two of the flags have a free-text field for detail. Every flag is a plain bool, so an unanswered
 * question reads the same as a no.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.AppFormModels;

/// <summary>
/// Protobuf contract for the overcommitment on credit section: what led to it. Never renumber or
/// reuse a field.
/// </summary>
[ProtoContract]
public class OvercommitmentModel
{
    [ProtoMember(1)] public bool IsLivingCostsIncreased { get; set; }
    [ProtoMember(2)] public bool IsLostEmployment { get; set; }
    [ProtoMember(3)] public bool IsLostSecondJob { get; set; }
    [ProtoMember(4)] public bool IsIncomeReduction { get; set; }
    [ProtoMember(5)] public bool IsPartnerLostEmployment { get; set; }
    [ProtoMember(6)] public bool IsUnexpectedExpenses { get; set; }
    [ProtoMember(7)] public bool IsMedicalCircumstances { get; set; }
    [ProtoMember(8)] public bool IsBirthOfChild { get; set; }
    [ProtoMember(9)] public bool IsLostFamilyMember { get; set; }
    [ProtoMember(10)] public bool IsRelationshipBreakdown { get; set; }
    [ProtoMember(11)] public bool IsBusinessChallenges { get; set; }
    [ProtoMember(12)] public bool IsAddiction { get; set; }
    [ProtoMember(13)] public bool IsIncarceration { get; set; }
    [ProtoMember(14)] public bool IsNaturalDisaster { get; set; }
    [ProtoMember(15)] public bool IsBudgetingComplications { get; set; }
    /// <summary>
    /// Detail for IsBudgetingComplications; the two are separate fields and nothing here keeps them
    /// in step.
    /// </summary>
    [ProtoMember(16)] public string? BudgetingComplicationsDetails { get; set; }
    [ProtoMember(17)] public bool IsOtherReason { get; set; }
    [ProtoMember(18)] public string? OtherReasonDetails { get; set; }
}
