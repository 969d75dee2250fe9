/*
 * Contract for a debt named in an Loa: creditor, account, amounts and repayment terms, plus
 * LoaSent and LoaStatus. RepaymentAmount and AmountOwing are nullable double while Arrears is
 * nullable decimal, so arithmetic across them needs an explicit conversion.
 */
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Forms;

namespace Prilaren.Abstractions.Web;

public interface ILoa
{
    bool LoaSent { get; set; }
    LoaStatus LoaStatus { get; set; }
    string CreditorName { get; set; }
    string AccountNumber { get; set; }
    int? CreditorCntId { get; set; }
    double? RepaymentAmount { get; set; }
    double? AmountOwing { get; set; }
    Guid Id { get; set; }
    /// <summary>
    /// DebtType has no zero member, so an implementer that never sets this leaves an unnamed 0.
    /// </summary>
    DebtType DebtType { get; set; }
    Frequency RepaymentFrequency { get; set; }
    bool? IsHardship { get; set; }
    bool? IsJoint { get; set; }
    bool? IsSecurityGuarantor { get; set; }
    decimal? Arrears { get; set; }
    string Security { get; set; }
    string Guarantor { get; set; }
    NatureOfDebt NatureOfDebt { get; set; }
}
