/*
 * Records losing a second job as a protobuf-net contract: the date, flags for why it ended, free
 * text for other reasons, and whether another second job is being sought.
 */
using ProtoBuf;
using System;
using System.ComponentModel.DataAnnotations;

namespace Prilaren.Abstractions.AppFormModels;

[ProtoContract]
public class LostSecondJobModel
{
    [ProtoMember(1), DataType(DataType.Date)] public DateTime? DateLoseSecondJob { get; set; }
    [ProtoMember(2)] public bool IsEmployerReasoning { get; set; }
    [ProtoMember(3)] public bool IsBusinessDownsizing { get; set; }
    [ProtoMember(4)] public bool IsOtherResponsibilities { get; set; }
    [ProtoMember(5)] public bool IsMedicalCircumstances { get; set; }
    [ProtoMember(6)] public bool IsBirthOfChild { get; set; }
    [ProtoMember(7)] public bool IsLostFamilyMember { get; set; }
    [ProtoMember(8)] public bool IsRelationshipBreakdown { get; set; }
    [ProtoMember(9)] public bool IsOtherReason { get; set; }
    [ProtoMember(10)] public string OtherReasonDetails { get; set; }
    /// <summary>
    /// Nullable, so null means unanswered rather than no.
    /// </summary>
    [ProtoMember(11)] public bool? IsLookingAnotherSecondJob { get; set; }
    /// <summary>
    /// Two more reason flags take tags 12 and 13 after the yes/no question, since tag order does
    /// not need to follow grouping.
    /// </summary>
    [ProtoMember(12)] public bool IsReasonExcessiveTravel { get; set; }
    [ProtoMember(13)] public bool IsReasonFamilyMatters { get; set; }
}
