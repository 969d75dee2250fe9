/*
 * Records why the applicant's income fell, as protobuf-net serialised flags, dates and free-text
 * details. The first group of flags names the causes, with an Other flag and its detail text. From
 * field 17 on, a second set of reason flags follows with its own Other flag and detail text. The
 * flags are plain bools that may be combined freely, while the hours-return answer is a nullable
 * bool so an unanswered question stays distinct from a no.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.AppFormModels;

/// <summary>
/// Protobuf contract for the reduction of income section: its causes and, where hours were cut,
/// whether and when they return. Never renumber or reuse a field.
/// </summary>
[ProtoContract]
public class ReductionOfIncomeModel
{
    [ProtoMember(1)] public bool IsHoursReduced { get; set; }
    [ProtoMember(2)] public DateTime? DateHoursReduced { get; set; }
    /// <summary>
    /// Null means not answered; the matching date is held separately in DateExpectThisToOccur.
    /// </summary>
    [ProtoMember(3)] public bool? IsExpectOvertimeHoursToReturn { get; set; }
    [ProtoMember(4)] public DateTime? DateExpectThisToOccur { get; set; }
    [ProtoMember(5)] public bool IsLostEmployment { get; set; }
    [ProtoMember(6)] public bool IsLostSecondJob { get; set; }
    [ProtoMember(7)] public bool IsPartnerLostEmployment { get; set; }
    [ProtoMember(8)] public bool IsMedicalCircumstances { get; set; }
    [ProtoMember(9)] public bool IsBirthOfChild { get; set; }
    [ProtoMember(10)] public bool IsLostFamilyMember { get; set; }
    [ProtoMember(11)] public bool IsRelationshipBreakdown { get; set; }
    [ProtoMember(12)] public bool IsBusinessChallenges { get; set; }
    [ProtoMember(13)] public bool IsNaturalDisaster { get; set; }
    [ProtoMember(14)] public bool IsIncarceration { get; set; }
    [ProtoMember(15)] public bool IsOtherCause { get; set; }
    [ProtoMember(16)] public string? OtherCauseDetails { get; set; }
    [ProtoMember(17)] public bool IsHoursUnavailable { get; set; }
    [ProtoMember(18)] public bool IsEmployerReasoning { get; set; }
    [ProtoMember(19)] public bool IsOtherResponsibilites { get; set; }
    [ProtoMember(20)] public bool IsMedicalCircumstancesReason { get; set; }
    /// <summary>
    /// These are separate wire fields from the like-named causes at fields 8 to 11, so setting one
    /// never sets the other.
    /// </summary>
    [ProtoMember(21)] public bool IsBirthOfChildReason { get; set; }
    [ProtoMember(22)] public bool IsLostFamilyMemberReason { get; set; }
    [ProtoMember(23)] public bool IsRelationshipBreakdownReason { get; set; }
    [ProtoMember(24)] public bool IsOtherReason { get; set; }
    [ProtoMember(25)] public string? OtherReasonDetails { get; set; }
}
