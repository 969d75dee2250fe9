/*
 * Records a job loss as a protobuf-net contract: when it happened, whether and when a new job
 * started, flags for reasons, and any expected re-employment date.
 */
using ProtoBuf;
using System;
using System.ComponentModel.DataAnnotations;

namespace Prilaren.Abstractions.AppFormModels;

[ProtoContract]
public class LostEmploymentModel
{
    [ProtoMember(1), DataType(DataType.Date)] public DateTime? DateLoseJob { get; set; }
    [ProtoMember(2)] public bool? IsSinceGainedNewJob { get; set; }
    [ProtoMember(3), DataType(DataType.Date)] public DateTime? DateStartNewJob { get; set; }
    [ProtoMember(4)] public bool IsGainingSkills { get; set; }
    [ProtoMember(5)] public bool IsUnableToFindEmployment { get; set; }
    [ProtoMember(6)] public bool IsMedicalCircumstances { get; set; }
    [ProtoMember(7)] public bool IsOtherReason { get; set; }
    [ProtoMember(8)] public string OtherReasonDetails { get; set; }
    /// <summary>
    /// Nullable, so no answer stays distinct from no.
    /// </summary>
    [ProtoMember(9)] public bool? IsExpectingReemployment { get; set; }
    [ProtoMember(10)] public DateTime? DateExpectedReemployment { get; set; }
}
