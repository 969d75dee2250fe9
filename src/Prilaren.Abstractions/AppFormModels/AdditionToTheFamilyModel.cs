/*
 * Holds one applicant's answers about a new child as a protobuf-net contract: the birth date,
 * flags for how the family's finances were affected, and whether the applicant and, separately, a
 * partner expect to return to work or work more. Each of those two blocks has an expected date and
 * reason flags.
 */
using ProtoBuf;
using System;
using System.ComponentModel.DataAnnotations;

namespace Prilaren.Abstractions.AppFormModels;

[ProtoContract]
public class AdditionToTheFamilyModel
{
    /// <summary>
    /// Each ProtoMember number is the field's wire tag, so renumbering or reusing one would load
    /// stored data into the wrong property. DataType(Date) marks the value as date-only for display
    /// and editing.
    /// </summary>
    [ProtoMember(1), DataType(DataType.Date)] public DateTime? DateChildBorn { get; set; }
    [ProtoMember(2)] public bool IsLivingCostsIncreased { get; set; }
    [ProtoMember(3)] public bool IsLostEmployment { get; set; }
    [ProtoMember(4)] public bool IsIncomeReduction { get; set; }
    [ProtoMember(5)] public bool IsLostSecondJob { get; set; }
    [ProtoMember(6)] public bool IsPartnerLostEmployment { get; set; }
    [ProtoMember(7)] public bool IsOvercommitment { get; set; }
    [ProtoMember(8)] public bool IsUnexpectedExpenses { get; set; }
    [ProtoMember(9)] public bool IsMedicalCircumstances { get; set; }
    [ProtoMember(10)] public bool IsOtherReason { get; set; }
    [ProtoMember(11)] public string? OtherReasonDetails { get; set; }
    /// <summary>
    /// Nullable, unlike the plain flags, so null (not answered) stays distinct from an explicit no.
    /// </summary>
    [ProtoMember(12)] public bool? IsReturnToWorkOrIncreasedWorkHours { get; set; }
    [ProtoMember(13), DataType(DataType.Date)] public DateTime? DateExpectThisToOccur { get; set; }
    [ProtoMember(14)] public bool IsReasonChildDuties { get; set; }
    [ProtoMember(15)] public bool IsReasonGainingNewSkills { get; set; }
    [ProtoMember(16)] public bool IsReasonUnlikelyFindEmployment { get; set; }
    [ProtoMember(17)] public bool IsReasonHealthIssues { get; set; }
    [ProtoMember(18)] public bool IsReasonOther { get; set; }
    [ProtoMember(19)] public bool? IsPartnerReturnToWorkOrIncreasedWorkHours { get; set; }
    [ProtoMember(20), DataType(DataType.Date)] public DateTime? DatePartnerExpectThisToOccur { get; set; }
    [ProtoMember(21)] public bool IsPartnerReasonChildDuties { get; set; }
    [ProtoMember(22)] public bool IsPartnerReasonGainingNewSkills { get; set; }
    [ProtoMember(23)] public bool IsPartnerReasonUnlikelyFindEmployment { get; set; }
    [ProtoMember(24)] public bool IsPartnerReasonHealthIssues { get; set; }
    [ProtoMember(25)] public bool IsPartnerReasonOther { get; set; }
}
