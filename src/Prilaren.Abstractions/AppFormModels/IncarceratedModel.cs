/*
 * Holds answers about a period of incarceration as a protobuf-net contract: start, end and release
 * dates, whether it is over, and flags for how income and spending were affected.
 */
using ProtoBuf;
using System;

namespace Prilaren.Abstractions.AppFormModels;

[ProtoContract]
public class IncarceratedModel
{
    [ProtoMember(1)] public DateTime? StartDate { get; set; }
    /// <summary>
    /// Nullable, so an unanswered question differs from no; the dates stay null until supplied.
    /// </summary>
    [ProtoMember(2)] public bool? IsOver { get; set; }
    [ProtoMember(3)] public DateTime? EndDate { get; set; }
    [ProtoMember(4)] public DateTime? ReleaseDate { get; set; }
    [ProtoMember(5)] public bool IsLostEmployment { get; set; }
    [ProtoMember(6)] public bool IsIncomeReduction { get; set; }
    [ProtoMember(7)] public bool IsLostSecondJob { get; set; }
    [ProtoMember(8)] public bool IsOvercommitment { get; set; }
    [ProtoMember(9)] public bool IsUnexpectedExpenses { get; set; }
    [ProtoMember(10)] public bool IsRelationshipBreakdown { get; set; }
    [ProtoMember(11)] public bool IsOtherReason { get; set; }
    [ProtoMember(12)] public string? OtherReasonDetails { get; set; }
}
