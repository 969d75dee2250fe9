/*
 * Turns creditor report columns into cell text. A header label is first resolved to a
 * CreditorField by GetFieldByDescription. GetFieldValue then formats that field from a
 * CreditorsDebtorDto, and any field the debtor switch does not list is passed on to the AccountDto
 * overload. That overload covers account-level columns, returns null for columns with no source
 * value, and throws for the rest. Dates use the "d MMM yyyy" pattern, percentages use "P2", and
 * amounts go through ToStringMoney.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Exceptions;
using Prilaren.Abstractions.Extensions;
using Jacko1394.Extensions;

namespace Prilaren.Client.Portal.Extensions;

/// <summary>
/// Stateless helpers whose three methods share nothing but the CreditorField enum, so they can be
/// called in any order.
/// </summary>
public static class CreditorExtensions
{
    /// <summary>
    /// Resolves a field against a debtor row first, so debtor-level values win when both switches
    /// list a field. Status here reads the debtor's own status through GetDescriptionShort, while
    /// the account overload would show the informal creditor's outcome instead.
    /// </summary>
    public static string? GetFieldValue(this CreditorField field, CreditorsDebtorDto debtor)
    {
        // Each branch that reads SummaryCalculated uses ?., so a debtor without a calculated
        // summary yields null for the whole chain, including the trailing ToString or
        // ToStringMoney call. CustomerPaymentsDue adds PaymentsMade and ArrearsAmount: 1,200 made
        // plus 300 in arrears gives 1,500, and if the summary is null both operands are null, and
        // so is the sum. The discard arm hands the debtor to the AccountDto overload, which throws
        // for any field listed in neither switch.
        return field switch
        {
            CreditorField.FullName => debtor.FullName(),
            CreditorField.RDAA => ReviveConstants.GetNewTenantName(debtor.Tenant, false),
            CreditorField.DateSetActive => debtor.DateSetActive?.ToString("d MMM yyyy"),
            CreditorField.Status => debtor.Status.GetDescriptionShort(),
            CreditorField.AFSANumber => debtor.SummaryCalculated?.AFSANumber,
            CreditorField.AFSADateApproved => debtor.AFSADateApproved?.ToString("d MMM yyyy"),
            CreditorField.DividendReturnPercentage => debtor.SummaryCalculated?.DebtPercent?.ToString("P2"),
            CreditorField.DateFirstDividend => debtor.SummaryCalculated?.DateFirstPayment.ToString("d MMM yyyy"),
            CreditorField.DividendAmount => debtor.SummaryCalculated?.PaymentFrequencyAmount.ToStringMoney(),
            CreditorField.DatePreviousDividend => debtor.DatePreviousDividend?.ToString("d MMM yyyy"),
            CreditorField.DividendFrequency => debtor.DividendFrequency.GetDescription(),
            CreditorField.DateNextDividend => debtor.DateNextDividend?.ToString("d MMM yyyy"),
            CreditorField.ExpectedCompletionDate => debtor.SummaryCalculated?.DateToComplete.ToString("d MMM yyyy"),
            CreditorField.CustomerPaymentFrequency => debtor.SummaryCalculated?.PaymentFrequency.GetDescription(),
            CreditorField.CustomerPaymentAmount => debtor.SummaryCalculated?.PaymentFrequencyAmount.ToStringMoney(),
            CreditorField.TotalPaymentsDue => debtor.SummaryCalculated?.OriginalTotalDue.ToStringMoney(),
            CreditorField.CustomerPaymentsMade => debtor.SummaryCalculated?.PaymentsMade.ToStringMoney(),
            CreditorField.CustomerPaymentsDue => (debtor.SummaryCalculated?.PaymentsMade + debtor.SummaryCalculated?.ArrearsAmount).ToStringMoney(),
            CreditorField.CustomerBalanceRemaining => debtor.SummaryCalculated?.BalanceRemaining.ToStringMoney(),
            CreditorField.CustomerArrearsAmount => debtor.SummaryCalculated?.ArrearsAmount.ToStringMoney(),
            CreditorField.CustomerDateFirstPayment => debtor.SummaryCalculated?.DateFirstPayment.ToString("d MMM yyyy"),
            CreditorField.Term => debtor.SummaryCalculated?.TermDisplay,
            CreditorField.FinalizedDate => debtor.FinalizedDate?.ToString("d MMM yyyy"),
            CreditorField.PercentageProposedDividend => debtor.PercentageProposedDividend.ToString("P2"),
            CreditorField.Arrears3MonthDate => debtor.Arrears3MonthDate?.ToString("d MMM yyyy"),
            CreditorField.CustomerPreviousPaymentAmount => debtor.CustomerPreviousPaymentAmount.ToStringMoney(),
            CreditorField.CustomerPreviousPaymentDate => debtor.CustomerPreviousPaymentDate?.ToString("d MMM yyyy"),
            _ => GetFieldValue(field, (AccountDto)debtor)
        };
    }

    /// <summary>
    /// Formats account-level columns. It is used directly for account rows and as the fallback for
    /// debtor rows.
    /// </summary>
    public static string? GetFieldValue(this CreditorField field, AccountDto account)
    {
        // CreditorName prefers the informal creditor's name and falls back to the account's own
        // when there is no informal creditor or its name is null. AmountWaived is the drop from
        // OwedBeforeDA to OwedAfterDA: 10,000 before and 6,500 after gives 3,500. P2 renders a
        // fraction as a percentage with two decimals, so 0.1234 shows as about 12.34% depending on
        // culture. Outcome and InterestFrozen are null when there is no informal creditor. The
        // throw names the unhandled field, so the missing mapping shows in the message.
        return field switch
        {
            CreditorField.CreditorName => account.InformalCreditor?.CreditorName ?? account.CreditorName,
            CreditorField.AccountNumber => account.AccountNumber,
            CreditorField.OwedBeforeDA => account.OwedBeforeDA.ToStringMoney(),
            CreditorField.OwedAfterDA => account.OwedAfterDA.ToStringMoney(),
            CreditorField.DividendsPaid => account.DividendsPaid.ToStringMoney(),
            CreditorField.DividendBalanceRemaining => account.DividendBalanceRemaining.ToStringMoney(),
            CreditorField.PercentageOfTotalOwed => account.PercentageOfTotalOwed.ToString("P2"),
            CreditorField.Outcome => account.InformalCreditor?.Outcome.GetDescription(),
            CreditorField.InterestFrozen => account.InformalCreditor?.IsInterestFrozen.YesNo(),
            CreditorField.Status => account.InformalCreditor?.Outcome.GetDescription(),
            CreditorField.AmountWaived => (account.OwedBeforeDA - account.OwedAfterDA).ToStringMoney(),
            // The account rows carry no value for these columns, so their cells show empty.
            CreditorField.ContactDate or CreditorField.ArrangementId or CreditorField.StatusLastUpdated
                or CreditorField.BrokenDate or CreditorField.BrokenReason or CreditorField.StartDate
                or CreditorField.EndDate or CreditorField.RepaymentScheduleStatus
                or CreditorField.NextReview or CreditorField.TSACaseManager
                or CreditorField.DACaseManager or CreditorField.DADebtFrom or CreditorField.DADebtTo
                or CreditorField.DALoggedInContacts or CreditorField.IncomeExpenditureDate
                or CreditorField.ClientProgressDate or CreditorField.DALastContact
                or CreditorField.MediationReason or CreditorField.StatusAssignedTo
                or CreditorField.NextMediationAppointment or CreditorField.PaymentArrangementId
                or CreditorField.MediationDate or CreditorField.MediationAppArrears
                or CreditorField.MediationAppArrearsActionBy or CreditorField.ShareDataWithApplicant
                or CreditorField.Agreed => null,
            _ => throw new ReviveException($"Missing Creditor Value {field}")
        };
    }

    /// <summary>
    /// Maps a column header label back to its field by exact, case-sensitive string match. Several
    /// labels alias the same field, e.g. "Owed Before Agreement" and "Owed Before Negotiation" both
    /// give OwedBeforeDA, so the mapping is not one-to-one and cannot be inverted to recover a
    /// label.
    /// </summary>
    public static CreditorField? GetFieldByDescription(this string description)
    {
        // Although the return type is nullable, every arm yields a field or throws. An unknown
        // label, or a null string, falls to the discard and raises ReviveException rather than
        // returning null. A label accepted here still needs an arm in one of the GetFieldValue
        // switches, or formatting that field throws.
        return description switch
        {
            "Customer Name" => CreditorField.FullName,
            "RDAA" => CreditorField.RDAA,
            "Partner" => CreditorField.CreditorName,
            "Account Number" => CreditorField.AccountNumber,
            "Owed Before Agreement" or "Owed Before Negotiation" => CreditorField.OwedBeforeDA,
            "Owed After Agreement" or "Dividends Total Due" => CreditorField.OwedAfterDA,
            "Customer Total Due $" or "Settlement Amount" => CreditorField.TotalPaymentsDue,
            "Percentage Of Total Owed %" => CreditorField.PercentageOfTotalOwed,
            "Date Set Active" => CreditorField.DateSetActive,
            "Status" => CreditorField.Status,
            "AFSA Assessment Number" => CreditorField.AFSANumber,
            "AFSA Approval Date" => CreditorField.AFSADateApproved,
            "Dividend Return %" => CreditorField.DividendReturnPercentage,
            "Dividends Paid $" => CreditorField.DividendsPaid,
            "Dividend Balance Remaining $" => CreditorField.DividendBalanceRemaining,
            "First Dividend Date" => CreditorField.DateFirstDividend,
            "Previous Dividend Date" => CreditorField.DatePreviousDividend,
            "Dividend Amount (Monthly)" => CreditorField.DividendAmount,
            "Dividend Frequency" => CreditorField.DividendFrequency,
            "Next Dividend Date" => CreditorField.DateNextDividend,
            "Expected Completion Date" or "Final Dividend Date" => CreditorField.ExpectedCompletionDate,
            "Customer Payment Frequency" => CreditorField.CustomerPaymentFrequency,
            "Customer Payment Amount $" => CreditorField.CustomerPaymentAmount,
            "Customer Payments Made $" => CreditorField.CustomerPaymentsMade,
            "Customer Payments Due $" => CreditorField.CustomerPaymentsDue,
            "Customer Balance Remaining $" => CreditorField.CustomerBalanceRemaining,
            "Arrears Amount $" => CreditorField.CustomerArrearsAmount,
            "Customer First Payment" => CreditorField.CustomerDateFirstPayment,
            "Term" => CreditorField.Term,
            "Finalized Date" => CreditorField.FinalizedDate,
            "Percentage Proposed Dividend %" => CreditorField.PercentageProposedDividend,
            "Three Month Arrears Date" => CreditorField.Arrears3MonthDate,
            "Customer Previous Payment Amount" => CreditorField.CustomerPreviousPaymentAmount,
            "Customer Previous Payment Date" => CreditorField.CustomerPreviousPaymentDate,
            "Outcome" => CreditorField.Outcome,
            "Interest Frozen" => CreditorField.InterestFrozen,
            "Agreement Type" => CreditorField.Solution,
            "Contact Date" => CreditorField.ContactDate,
            "Arrangement Id" => CreditorField.ArrangementId,
            "Status Last Updated" => CreditorField.StatusLastUpdated,
            "Broken Date" => CreditorField.BrokenDate,
            "Broken Reason" => CreditorField.BrokenReason,
            "Start Date" => CreditorField.StartDate,
            "End Date" => CreditorField.EndDate,
            "Repayment Schedule Status" => CreditorField.RepaymentScheduleStatus,
            "Next Review" => CreditorField.NextReview,
            "TSA Case Manager" => CreditorField.TSACaseManager,
            "DA Case Manager" => CreditorField.DACaseManager,
            "DA Debt From" => CreditorField.DADebtFrom,
            "DA Debt To" => CreditorField.DADebtTo,
            "DA Logged In Contacts" => CreditorField.DALoggedInContacts,
            "Income Expenditure Date" => CreditorField.IncomeExpenditureDate,
            "Client Progress Date" => CreditorField.ClientProgressDate,
            "DA Last Contact" => CreditorField.DALastContact,
            "Mediation Reason" => CreditorField.MediationReason,
            "Status Assigned To" => CreditorField.StatusAssignedTo,
            "Next Mediation Appointment" => CreditorField.NextMediationAppointment,
            "Payment Arrangement Id" => CreditorField.PaymentArrangementId,
            "Mediation Date" => CreditorField.MediationDate,
            "Mediation App Arrears" => CreditorField.MediationAppArrears,
            "Mediation App Arrears Action By" => CreditorField.MediationAppArrearsActionBy,
            "Share Data With Applicant" => CreditorField.ShareDataWithApplicant,
            "Agreed" => CreditorField.Agreed,
            "Amount Waived" => CreditorField.AmountWaived,
            _ => throw new ReviveException("Missing Creditor Field Name")
        };
    }
}
