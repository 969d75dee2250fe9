using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using ProtoBuf;

namespace Prilaren.Abstractions.AppFormModels;

/// <summary>
/// Protobuf contract for one unsecured debt on the application form. The field numbers are the wire
/// identity, so never renumber or reuse one.
/// </summary>
[ProtoContract]
public class UnsecuredDebtsModel : ILoa, IDebtIdentifier, IUserDebt, IHasCreditor, IHasRelatedCreditor, ILoaConfirmation
{
    [ProtoMember(1)] public Guid Id { get; set; } = Guid.NewGuid();
    [ProtoMember(2)] public string CreditorName { get; set; }
    [ProtoMember(3)] public int? CreditorCntId { get; set; }
    [ProtoMember(4)] public NatureOfDebt NatureOfDebt { get; set; } = NatureOfDebt.None;
    [ProtoMember(5)] public string AccountNumber { get; set; }
    [ProtoMember(6)] public double? AmountOwing { get; set; }
    [ProtoMember(7)] public double? RepaymentAmount { get; set; }
    [ProtoMember(8)] public Frequency RepaymentFrequency { get; set; } = Frequency.None;
    [ProtoMember(9)] public DateTime? OpenDate { get; set; }
    [ProtoMember(10)] public bool? IsJoint { get; set; }
    [ProtoMember(11)] public bool? IsHardship { get; set; }
    [ProtoMember(12)] public UnsecuredStatusOfDebt StatusOfDebt { get; set; } = UnsecuredStatusOfDebt.None;
    [ProtoMember(13)] public bool? IsRelatedCreditor { get; set; }
    [ProtoMember(14)] public string? CreditorRelationship { get; set; }
    [ProtoMember(15)] public bool? IsPurchasedDebt { get; set; }
    [ProtoMember(16)] public bool? IsContingentDebt { get; set; }
    [ProtoMember(17)] public bool? IsExcludeFromThreshold { get; set; }
    [ProtoMember(18)] public bool LoaSent { get; set; }
    [ProtoMember(19)] public LoaStatus LoaStatus { get; set; }
    [ProtoMember(20)] public DebtType DebtType { get; set; } = DebtType.Unsecured;
    [ProtoMember(21)] public bool? IsSecurityGuarantor { get; set; }
    [ProtoMember(22)] public decimal? Arrears { get; set; }
    [ProtoMember(23)] public string Security { get; set; }
    [ProtoMember(24)] public string Guarantor { get; set; }
    [ProtoMember(25)] public double? DebtAmount { get; set; }
    [ProtoMember(26)] public double? AmountPaid { get; set; }

    /// <summary>
    /// An unset balance counts as 0.
    /// </summary>
    public double GetAmountOwing => AmountOwing ?? 0;

    /// <summary>
    /// Whether the form shows the help text beside the account number, joint debt and hardship
    /// questions; screen state only, not sent over the wire.
    /// </summary>
    public bool AccountNumberInfo { get; set; }
    public bool JointDebtInfo { get; set; }
    public bool HardshipInfo { get; set; }
}
