/*
 * Captures the death of a relative and its financial effects as a protobuf-net contract. It holds
 * which relative (an IsRelative value plus free text), the date, effect flags, yes/no answers on
 * added responsibilities, disputes and costs, and flags for how work was affected.
 */
using Prilaren.Abstractions.Forms;
using ProtoBuf;
using System;
using System.ComponentModel.DataAnnotations;

namespace Prilaren.Abstractions.AppFormModels;

[ProtoContract]
public class LostFamilyMemberModel
{
    [ProtoMember(1)] public IsRelative IsRelative { get; set; }
    [ProtoMember(2)] public string? OtherRelativeDetails { get; set; }
    [ProtoMember(3), DataType(DataType.Date)] public DateTime? DateRelativeDeathOccur { get; set; }
    /// <summary>
    /// Effect flags are independent bools that default to false; several may be set together.
    /// </summary>
    [ProtoMember(4)] public bool IsLivingCostsIncreased { get; set; }
    [ProtoMember(5)] public bool IsLostEmployment { get; set; }
    [ProtoMember(6)] public bool IsIncomeReduction { get; set; }
    [ProtoMember(7)] public bool IsLostSecondJob { get; set; }
    [ProtoMember(8)] public bool IsPartnerLostEmployment { get; set; }
    [ProtoMember(9)] public bool IsOvercommitment { get; set; }
    [ProtoMember(10)] public bool IsUnexpectedExpenses { get; set; }
    [ProtoMember(11)] public bool IsMedicalCircumstances { get; set; }
    [ProtoMember(12)] public bool IsRelationshipBreakdown { get; set; }
    [ProtoMember(13)] public bool IsOtherReason { get; set; }
    [ProtoMember(14)] public string? OtherReasonDetails { get; set; }
    /// <summary>
    /// These nullable answers keep unanswered apart from no.
    /// </summary>
    [ProtoMember(15)] public bool? IsAdditionalFinancialResponsibilities { get; set; }
    [ProtoMember(16)] public bool? IsOnGoingLegalDisputesAndCost { get; set; }
    [ProtoMember(17)] public bool? IsHigherLivingCost { get; set; }
    [ProtoMember(18)] public bool? IsAffectEmployment { get; set; }
    /// <summary>
    /// Detail flags for the employment effect, sitting next to the nullable IsAffectEmployment
    /// answer above; nothing in code links them.
    /// </summary>
    [ProtoMember(19)] public bool IsAffectLossOfEmployment { get; set; }
    [ProtoMember(20)] public bool IsAffectLossOfWorkHours { get; set; }
    [ProtoMember(21)] public bool IsAffectReducedWorkHours { get; set; }
    [ProtoMember(22)] public bool IsAffectLostSecondJob { get; set; }
}
