/*
 * Supplies labels and cell text for temporary hardship plan report columns keyed by ZALVOROField.
 * Description turns a field into its header label, and GetZALVOROFieldByDescription reads a label
 * back, though only for a subset of fields. GetFieldValue formats a field from either a whole plan
 * or a single creditor proposal, with plan status text coming from GetZALVORODescription. Each
 * switch throws for fields or statuses it does not list, so adding an enum member means adding
 * arms here too.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Constants;
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.Exceptions;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Humanizer.Localisation;
using Jacko1394.Extensions;

namespace Prilaren.Client.Portal.Extensions;

public static class TemporaryHardshipPlanEnumExtensions
{
    /// <summary>
    /// Header label for each field. A field with no arm throws ReviveException.
    /// </summary>
    public static string Description(this ZALVOROField field)
    {
        return field switch
        {
            ZALVOROField.FullName => "Customer Name",
            ZALVOROField.Email => "Email",
            ZALVOROField.HardshipReasons => "Hardship Reason(s)",
            ZALVOROField.UnsecuredDebt => "Debt Amount",
            ZALVOROField.Documents => "Documents",
            ZALVOROField.ResponseDeadline => "Response Deadline",
            ZALVOROField.ExpectedEndDate => "Expected End Date",
            ZALVOROField.PlanStatus => "Plan Status",
            ZALVOROField.AccountingDate => "Accounting Date",
            ZALVOROField.CreditorName => "Creditor Name",
            ZALVOROField.Account => "Account",
            ZALVOROField.AccountNo => "Account Number",
            ZALVOROField.Outcome => "Outcome",
            ZALVOROField.OfferAmount => "Offer Amount",
            ZALVOROField.DebitAmount => "Debit Amount",
            ZALVOROField.CreditAmount => "Credit Amount",
            ZALVOROField.StartDate => "Start Date",
            ZALVOROField.VotingButton => "Voting",
            ZALVOROField.Term => "Term",
            ZALVOROField.DateAccepted => "Date Accepted",
            ZALVOROField.DateRejected => "Date Rejected",
            ZALVOROField.OfferPercentage => "Offer %",
            ZALVOROField.VotingDate => "Voting Date",
            _ => throw new ReviveException("Missing ZALVORO Field Description")
        };
    }

    /// <summary>
    /// Plan-level values. Only seven fields are handled and the rest throw, so per-creditor columns
    /// must go through the proposal overload.
    /// </summary>
    public static string? GetFieldValue(this ZALVOROField field, PlanDto plan)
    {
        // ExpectedEndDate steps Term - 1 periods of the plan frequency on from the commencement
        // date (a 12-term plan passes 11), and is null when there is no commencement date. Outcome
        // checks Terminated before Completed, so a plan with both set shows "Terminated" and one
        // with neither shows nothing. PlanStatus throws if the status has no label in
        // GetZALVORODescription.
        return field switch
        {
            ZALVOROField.FullName => plan.FullName,
            ZALVOROField.Email => plan.Email,
            ZALVOROField.ResponseDeadline => plan.ResponseDeadline?.ToString("d MMM yyyy"),
            ZALVOROField.StartDate => plan.CommencementDate?.ToString("d MMM yyyy"),
            ZALVOROField.ExpectedEndDate => 
                plan.CommencementDate?.GetEndDate(plan.Frequency, plan.Term - 1).ToString("d MMM yyyy"),
            ZALVOROField.PlanStatus => GetZALVORODescription(plan.Status),
            ZALVOROField.Outcome => plan.Terminated != null ? "Terminated" : plan.Completed != null ? "Completed" : null,
            _ => throw new ReviveException("ZALVORO Field value is not implemented/mapped.")
        };
    }
    
    public static string? GetFieldValue(this ZALVOROField field, ProposalExpandedDto expandedProposal)
    {
        // HardshipReasons joins descriptions with ", ", giving an empty string when there are no
        // reasons. OfferPercentage returns null for zero debt instead of dividing; otherwise 2,500
        // offered on 10,000 owed gives 0.25, shown as 25.00% with P2. DateAccepted and
        // DateRejected both read VotingDate, so the requested column decides the label, not the
        // value. Dates here use "dd/MM/yyyy" rather than the plan overload's "d MMM yyyy", and a
        // Term of 6 reads "6 months".
        return field switch
        {
            ZALVOROField.CreditorName => expandedProposal.CreditorName,
            ZALVOROField.FullName => expandedProposal.FullName,
            ZALVOROField.AccountNo => expandedProposal.AccountNumber,
            ZALVOROField.HardshipReasons => string.Join(", ", expandedProposal.HardshipReasons.Select(x => x.GetDescription())),
            ZALVOROField.OfferAmount => expandedProposal.OfferAmount.ToStringCurrency("$0.00"),
            ZALVOROField.UnsecuredDebt => expandedProposal.UnsecuredDebt.ToStringCurrency("$0.00"),
            ZALVOROField.ResponseDeadline => expandedProposal.ResponseDeadline.HumanizeDateRange(null, TimeUnit.Day, TimeUnit.Day),
            ZALVOROField.StartDate => expandedProposal.CommencementDate?.ToString("dd/MM/yyyy"),
            ZALVOROField.DateAccepted => expandedProposal.VotingDate?.ToString("dd/MM/yyyy"),
            ZALVOROField.DateRejected => expandedProposal.VotingDate?.ToString("dd/MM/yyyy"),
            ZALVOROField.Term => $"{expandedProposal.Term} months",
            ZALVOROField.OfferPercentage => expandedProposal.UnsecuredDebt == 0 ? null : (expandedProposal.OfferAmount / expandedProposal.UnsecuredDebt).ToString("P2"),
            _ => throw new NotImplementedException("Proposal Field value not implemented.")
        };
    }
    
    /// <summary>
    /// Display text for the statuses a hardship plan can be in. Any other status throws
    /// NotImplementedException carrying its id.
    /// </summary>
    public static string GetZALVORODescription(this StatusLstId value)
    {
        return value switch
        {
            StatusLstId.Pending => "Pending",
            StatusLstId.ZALVOROCreditorsVoting631 => "Voting",
            StatusLstId.ZALVOROVotingBalanceRemaining => "Voting Balance Remaining",
            StatusLstId.ZALVOROCreditorsRejected6322 => "Rejected by all Creditors",
            StatusLstId.ZALVOROAwaitingApproval633 => "Awaiting Customer Approval",
            StatusLstId.ZALVOROCustomerApproved6331 => "Customer Approved",
            StatusLstId.ZALVOROCustomerDidntApprove6332 => "Customer Rejected",
            StatusLstId.ZALVOROActive641 => "Active",
            StatusLstId.ZALVOROTerminated643 => "Terminated",
            StatusLstId.ZALVOROCompleted642 => "Completed",
            StatusLstId.DocumentsReceived => "Documents Received",
            StatusLstId.Sent => "Sent",
            StatusLstId.Plan => "Plan",
            StatusLstId.Accepted => "Accepted",
            StatusLstId.OutOfLimits => "Out of Limits",
            StatusLstId.WithDraw => "Withdrawn",
            _ => throw new NotImplementedException($"Status Id: {value} is not implemented for ZALVORO description.")
        };
    }

    /// <summary>
    /// Reads a header label back to a field with an exact, case-sensitive match. Fourteen labels
    /// are accepted. OfferAmount is reached through "Amount Offered", whereas Description yields
    /// "Offer Amount", so a label produced by Description does not always resolve here. Unmatched
    /// or null input throws ReviveException.
    /// </summary>
    public static ZALVOROField? GetZALVOROFieldByDescription(this string description)
    {
        return description switch
        {
            "Customer Name" => ZALVOROField.FullName,
            "Debt Amount" => ZALVOROField.UnsecuredDebt,
            "Response Deadline" => ZALVOROField.ResponseDeadline,
            "Email" => ZALVOROField.Email,
            "Start Date" => ZALVOROField.StartDate,
            "Expected End Date" => ZALVOROField.ExpectedEndDate,
            "Plan Status" => ZALVOROField.PlanStatus,
            "Creditor Name" => ZALVOROField.CreditorName,
            "Account" => ZALVOROField.Account,
            "Outcome" => ZALVOROField.Outcome,
            "Amount Offered" => ZALVOROField.OfferAmount,
            "Accounting Date" => ZALVOROField.AccountingDate,
            "Debit Amount" => ZALVOROField.DebitAmount,
            "Credit Amount" => ZALVOROField.CreditAmount,
            _ => throw new ReviveException("Missing proposal field name.")
        };
    }
}
