/*
 * Records how a business the applicant ran came to fail, as a protobuf-net contract. It holds
 * flags for the business structure, flags for the causes, whether the business still trades and
 * when it stopped, and how its debts relate to the applicant. It holds data only, and no property
 * depends on another in code.
 */
using Prilaren.Abstractions.Forms;
using ProtoBuf;
using System;
using System.ComponentModel.DataAnnotations;

namespace Prilaren.Abstractions.AppFormModels;

[ProtoContract]
public class BusinessFailureModel
{
    /// <summary>
    /// The structure flags are independent bools, so nothing here stops more than one, or none,
    /// from being set.
    /// </summary>
    [ProtoMember(1)] public bool IsSoleTrader { get; set; }
    [ProtoMember(2)] public bool IsPartnership { get; set; }
    [ProtoMember(3)] public bool IsCompany { get; set; }
    [ProtoMember(4)] public bool IsTrust { get; set; }
    [ProtoMember(5)] public bool IsEconomicConditions { get; set; }
    [ProtoMember(6)] public bool IsPoorBusinessDecisions { get; set; }
    [ProtoMember(7)] public bool IsExcessiveInterestRepayment { get; set; }
    [ProtoMember(8)] public bool IsExcessiveDrawings { get; set; }
    [ProtoMember(9)] public bool IsUnpaid { get; set; }
    [ProtoMember(10)] public bool IsFailureToKeepBooks { get; set; }
    [ProtoMember(11)] public bool IsLackingSufficientCapital { get; set; }
    [ProtoMember(12)] public bool IsSeasonalConditions { get; set; }
    [ProtoMember(13)] public bool IsNaturalDisaster { get; set; }
    [ProtoMember(14)] public bool IsAddiction { get; set; }
    [ProtoMember(15)] public bool IsIncarceration { get; set; }
    /// <summary>
    /// Nullable bools keep "not answered" apart from no, which plain bools cannot do.
    /// </summary>
    [ProtoMember(16)] public bool? IsBusinessOperating { get; set; }
    [ProtoMember(17)] public bool IsLivingCostsIncreased { get; set; }
    [ProtoMember(18)] public bool IsOvercommitment { get; set; }
    [ProtoMember(19)] public bool IsUnexpectedExpenses { get; set; }
    [ProtoMember(20)] public bool IsRelationshipBreakdown { get; set; }
    [ProtoMember(21)] public bool IsOtherReason { get; set; }
    [ProtoMember(22)] public string? OtherReasonDetails { get; set; }
    [ProtoMember(23), DataType(DataType.Date)] public DateTime? DateStopTrading { get; set; }
    [ProtoMember(24)] public bool? IsDebtsStillHeldInBusinessName { get; set; }
    /// <summary>
    /// Starts explicitly at None, so a new form carries no answer to this three-way question yet.
    /// </summary>
    [ProtoMember(25)] public YesNotSureNo IsPersonallyLiableToBusinessDebts { get; set; } = YesNotSureNo.None;
    [ProtoMember(26)] public bool? IsDebtsIncludedInThisApplicationForm { get; set; }
    [ProtoMember(27)] public bool IsReasonGamblingOrSpeculation { get; set; }
}
