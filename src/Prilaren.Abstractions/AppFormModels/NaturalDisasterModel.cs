/*
 * Records a natural disaster's date, its description and whether it affected the applicant's
 * finances, with flags for the effects, as a protobuf-net contract.
 */
using ProtoBuf;
using System;

namespace Prilaren.Abstractions.AppFormModels;

[ProtoContract]
public class NaturalDisasterModel
{
    [ProtoMember(1)] public DateTime? DateOfOccurance { get; set; }
    [ProtoMember(2)] public string NaturalDisasterDetails { get; set; }
    /// <summary>
    /// Nullable, so unanswered stays apart from no; the flags below hold the detail and default to
    /// false.
    /// </summary>
    [ProtoMember(3)] public bool? IsImpactedFinances { get; set; }
    [ProtoMember(4)] public bool IsLivingCostsIncreased { get; set; }
    [ProtoMember(5)] public bool IsLostEmployment { get; set; }
    [ProtoMember(6)] public bool IsIncomeReduction { get; set; }
    [ProtoMember(7)] public bool IsLostSecondJob { get; set; }
    [ProtoMember(8)] public bool IsPartnerLostEmployment { get; set; }
    [ProtoMember(9)] public bool IsOvercommitment { get; set; }
    [ProtoMember(10)] public bool IsUnexpectedExpenses { get; set; }
    [ProtoMember(11)] public bool IsOtherReason { get; set; }
    [ProtoMember(12)] public string? OtherReasonDetails { get; set; }
}
