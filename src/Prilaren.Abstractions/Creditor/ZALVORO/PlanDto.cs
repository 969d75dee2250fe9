/*
 * A debtor's repayment plan with contact details, lifecycle dates, term, frequency, status and
 * payment amounts. The dates are nullable, so a stage that has not happened stays null.
 */
using Prilaren.Abstractions.Forms;
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor.ZALVORO;

[ProtoContract]
public class PlanDto
{
    [ProtoMember(1)]
    public Guid PlanId { get; set; }

    [ProtoMember(2)]
    public string FirstName { get; set; }

    [ProtoMember(3)]
    public string LastName { get; set; }

    [ProtoMember(4)]
    public string Email { get; set; }

    [ProtoMember(5)]
    public DateTime? Created { get; set; }

    [ProtoMember(6)]
    public DateTime? ResponseDeadline { get; set; }

    [ProtoMember(7)]
    public DateTime? CommencementDate { get; set; }

    [ProtoMember(8)]
    public DateTime? Terminated { get; set; }

    [ProtoMember(9)]
    public DateTime? Completed { get; set; }

    [ProtoMember(10)]
    public int Term { get; set; }

    [ProtoMember(11)]
    public Frequency Frequency { get; set; }

    [ProtoMember(12)]
    public StatusLstId Status { get; set; }

    [ProtoMember(17)]
    public Guid IdentityId { get; set; }

    [ProtoMember(18)]
    public DateTime? FinalPaymentApproved { get; set; }

    /// <summary>
    /// FinalPayment and OriginalPayment are decimal, so money values keep exact cents.
    /// </summary>
    [ProtoMember(19)]
    public decimal FinalPayment { get; set; }

    [ProtoMember(20)]
    public decimal OriginalPayment { get; set; }

    /// <summary>
    /// Computed and not serialized. A null part becomes empty, so both null give a single space.
    /// </summary>
    public string FullName => FirstName + " " + LastName;
}
