/*
 * Records an illness or condition and its financial impact as a protobuf-net contract. It holds an
 * IsRelative value, when the illness arose, effect flags, expense-type flags with a start date,
 * and medical certificate status and date. For the applicant and, separately, the partner, it
 * records whether a return to more work is expected, when, and reason flags. It holds data only.
 */
using Prilaren.Abstractions.Forms;
using ProtoBuf;
using System;
using System.ComponentModel.DataAnnotations;

namespace Prilaren.Abstractions.AppFormModels;

[ProtoContract]
public class MedicalCircumstancesModel
{
    [ProtoMember(1)] public string? AffectedAbilityToPayDebts { get; set; }
    [ProtoMember(2), DataType(DataType.Date)] public DateTime? DateIllnessFirstArise { get; set; }
    [ProtoMember(3)] public bool IsIncreasedMedicalExpenses { get; set; }
    [ProtoMember(4)] public bool IsLivingCostsIncreased { get; set; }
    [ProtoMember(5)] public bool IsLostEmployment { get; set; }
    [ProtoMember(6)] public bool IsIncomeReduction { get; set; }
    [ProtoMember(7)] public bool IsLostSecondJob { get; set; }
    [ProtoMember(8)] public bool IsPartnerLostEmployment { get; set; }
    [ProtoMember(9)] public bool IsOvercommitment { get; set; }
    [ProtoMember(10)] public bool IsOtherReason { get; set; }
    [ProtoMember(11)] public string? OtherReasonDetails { get; set; }
    /// <summary>
    /// Typed as the IsRelative enum, the same type LostFamilyMemberModel uses for the relative.
    /// </summary>
    [ProtoMember(12)] public IsRelative HasIllness { get; set; }
    [ProtoMember(13)] public bool IsOneOffExpenses { get; set; }
    [ProtoMember(14)] public bool IsOnGoingExpenses { get; set; }
    [ProtoMember(15)] public bool IsOtherExpenses { get; set; }
    [ProtoMember(16)] public string? OtherExpensesDetails { get; set; }
    [ProtoMember(17), DataType(DataType.Date)] public DateTime? DateIncreasedCostsStarted { get; set; }
    /// <summary>
    /// An enum rather than a bool, so it can carry more than a yes/no state.
    /// </summary>
    [ProtoMember(18)] public IsMedicalCertificate IsMedicalCertificate { get; set; }
    [ProtoMember(19), DataType(DataType.Date)] public DateTime? DateMedicalCertificate { get; set; }
    /// <summary>
    /// The applicant's block of return-to-work answer, date and reason flags; tags 26 to 31 repeat
    /// the same shape for the partner.
    /// </summary>
    [ProtoMember(20)] public bool? IsReturnToWorkOrIncreasedWorkHours { get; set; }
    [ProtoMember(21), DataType(DataType.Date)] public DateTime? DateExpectThisToOccur { get; set; }
    [ProtoMember(22)] public bool IsReasonPermanentConditionDisability { get; set; }
    [ProtoMember(23)] public bool IsReasonPermanentCondition { get; set; }
    [ProtoMember(24)] public bool IsReasonUnlikelyFindEmployment { get; set; }
    [ProtoMember(25)] public bool IsReasonOther { get; set; }
    [ProtoMember(26)] public bool? IsPartnerReturnToWorkOrIncreasedWorkHours { get; set; }
    [ProtoMember(27), DataType(DataType.Date)] public DateTime? DatePartnerExpectThisToOccur { get; set; }
    [ProtoMember(28)] public bool IsPartnerReasonPermanentConditionDisability { get; set; }
    [ProtoMember(29)] public bool IsPartnerReasonPermanentCondition { get; set; }
    [ProtoMember(30)] public bool IsPartnerReasonUnlikelyFindEmployment { get; set; }
    [ProtoMember(31)] public bool IsPartnerReasonOther { get; set; }
}
