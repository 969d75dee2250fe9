/*
 * Static extension methods that turn domain enums into display labels, dotted status codes and
 * base file names, and that compare workflow progress by rank. Almost every method is a single
 * switch expression over its enum, but each handles an unlisted value differently: an empty
 * string, a humanized member name, dots joined between the name's digits, the raw member name,
 * null, a fixed default label, or an exception. The private ProgressTrackerOrder list is the only
 * shared state; it is never written after initialisation and supplies the positions that
 * GetByOrder compares. ParseCompany is the one method that goes from a string to an enum rather
 * than the other way.
 */
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Exceptions;
using Humanizer;

namespace Prilaren.Abstractions.Extensions;

public static class ModelEnumExtensions
{
	/// <summary>
	/// Maps each document type to the label shown to the user. None has its own label, "None",
	/// while any value without an arm returns an empty string, so a caller can tell an unlisted
	/// value from None.
	/// </summary>
	public static string GetDescription(this RapidIdVerificationType value)
	{
		return value switch
		{
			RapidIdVerificationType.None => "None",
			RapidIdVerificationType.BirthCertificate => "Birth Certificate",
			RapidIdVerificationType.CentrelinkCard => "Centrelink Card",
			RapidIdVerificationType.Passport => "Australian Passport",
			RapidIdVerificationType.Citizenship => "Citizenship Certificate",
			RapidIdVerificationType.Descent => "Registration by Descent Certificate",
			RapidIdVerificationType.DriversLicence => "Driver's Licence",
			RapidIdVerificationType.ElectoralRoll => "Electoral Roll",
			RapidIdVerificationType.ImmiCard => "ImmiCard",
			RapidIdVerificationType.MarriageCertificate => "Marriage Certificate",
			RapidIdVerificationType.Medicare => "Medicare",
			RapidIdVerificationType.NameChange => "Change of Name Certificate",
			RapidIdVerificationType.Visa => "Visa",
			RapidIdVerificationType.Unavailable => "Provide Documentation Later",
			_ => string.Empty
		};
	}

	/// <summary>
	/// The rank of each Progress value is its index here, and GetByOrder compares only those
	/// indexes. Reordering or inserting entries changes the result of every comparison that spans
	/// the change. A Progress value left out of the list makes GetByOrder throw. If a value were
	/// listed twice, IndexOf would always return its first position.
	/// </summary>
	private static readonly List<Progress> ProgressTrackerOrder =
	[
		Progress.Assessment,
		Progress.ApplicationInProgress,
		// the online form's own stages, in which an admin reviews the form (BaseApplicationForm.IsCompliance)
		Progress.UserAccepted,
		Progress.AdminLoggedIn,
		Progress.OnlineFormComplete,
		Progress.OnlineFormSubmit,
		Progress.UploadingDocuments,
		Progress.AuthorizeConfirm,
		Progress.ComplianceReview,
		// a hardship plan's own stage, which the form's submit puts before the creditor proposal
		Progress.TemporaryHardshipPlan,
		Progress.CreditorProposalSubmission,
		Progress.Active,
		Progress.Finalised
	];

	/// <summary>
	/// Builds the stage label for the progress tracker. Active and Finalised are worded by the
	/// suggested solution, and any suggestion without its own arm gets a generic label. Values with
	/// no arm here, for example UserAccepted, which sits in ProgressTrackerOrder, take the default
	/// arm. That arm uses Humanizer's Titleize to turn the member name into spaced words, giving
	/// "User Accepted", then appends a space and the result of ReviveSuggestions.GetDescription
	/// called with the suggestion and "Debt Management Solution".
	/// </summary>
	public static string DescriptionUI(this Progress progress, ReviveSuggestion suggestion)
	{
		return progress switch
		{
			Progress.Assessment => "Instant Debt Analysis",
			Progress.ApplicationInProgress => "Application",
			Progress.UploadingDocuments => "Upload Supporting Documents",
			Progress.AuthorizeConfirm => "Authorise & Confirm",
			Progress.ComplianceReview => "Compliance Review",
			Progress.CreditorProposalSubmission => "Creditor Proposal Submission",
			Progress.TemporaryHardshipPlan => "Temporary Hardship Plan",
			Progress.Active => suggestion switch
			{
				ReviveSuggestion.DebtAgreement => "Debt Agreement Active",
				ReviveSuggestion.InformalAgreement => "Informal Agreement Active",
				ReviveSuggestion.STHA => "Temporary Hardship Plan Active",
				_ => "Debt Management Solution Active"
			},
			Progress.Finalised => suggestion switch
			{
				ReviveSuggestion.DebtAgreement => "DA Finalised",
				ReviveSuggestion.InformalAgreement => "IA Finalised",
				ReviveSuggestion.STHA => "ZALVORO Finalised",
				_ => "Finalised"
			},
			_ => $"{progress.ToString().Titleize()} {ReviveSuggestions.GetDescription(suggestion, "Debt Management Solution")}",
		};
	}

	/// <summary>
	/// Returns the long status label, which is the dotted status code followed by the words. The
	/// code prefix is the same string that GetStatusId returns for that member. A member without an
	/// arm falls back to Titleize of its name, so it gets no dotted prefix, and any digits stay as
	/// they appear in the name instead of being split by dots.
	/// </summary>
	public static string GetDescription(this StatusLstId status)
	{
		return status switch
		{
			StatusLstId.Created10 => "1.0 Created",
			StatusLstId.AccountSecured11 => "1.1 Account Secured",
			StatusLstId.ApplicationSubmitted12 => "1.2 Application Submitted",
			StatusLstId.BankruptcySubmitted1201 => "1.2.0.1 Bankruptcy Submitted",
			StatusLstId.AuthorizationConfirm131 => "1.3.1 Authorization Confirm",
			StatusLstId.UploadedDocuments13 => "1.3 Uploaded Documents",
			StatusLstId.ComplianceReview14 => "1.4 Compliance Review",
			StatusLstId.DAActive441 => "4.4.1 DA Active",
			StatusLstId.DAComplete442 => "4.4.2 DA Complete",
			StatusLstId.DATerminated443 => "4.4.3 DA Terminated",
			StatusLstId.IAActive551 => "5.5.1 IA Active",
			StatusLstId.IACompleted559 => "5.5.9 IA Completed",
			StatusLstId.IATerminated558 => "5.5.8 IA Terminated",
			StatusLstId.ApplicationPackSent413 => "4.1.3 Application Pack Sent",
			StatusLstId.AppLodgedWithAFSA421 => "4.2.1 App Lodged With AFSA",
			StatusLstId.AppLodgedAssNoAdvised422 => "4.2.2 App Lodged Ass No Advised",
			StatusLstId.ApplicationVotingAccepted431 => "4.3.1 Application Voting Accepted",
			StatusLstId.ApplicationApprovalComplete4311 => "4.3.1.1 Application Approval Complete",
			StatusLstId.ApplicationVotingRejected432 => "4.3.2 Application Voting Rejected",
			StatusLstId.ApplicationRejectionComplete4321 => "4.3.2.1 Application Rejection Complete",
			StatusLstId.TerminatedBeforeActive490 => "4.9.0 Terminated Before Active",
			StatusLstId.IATerminatedBeforeActive590 => "5.9.0 IA Terminated Before Active",
			StatusLstId.IAApplicationPreparationSendPackComplete51 => "5.1 IA Application Preparation Send Pack Complete",
			StatusLstId.IAApplicationProcessingComplete52 => "5.2 IA Application Processing Complete",
			StatusLstId.IANegotiationSentToCreditorsComplete531 => "5.3.1 IA Negotiation Sent To Creditors Complete",
			StatusLstId.IANegotiationWithCreditorsComplete532 => "5.3.2 IA Negotiation With Creditors Complete",
			StatusLstId.IANegotiationCalculationsComplete533 => "5.3.3 IA Negotiation Calculations Complete",
			StatusLstId.IANegotiationFinalizedComplete534 => "5.3.4 IA Negotiation Finalized Complete",
			StatusLstId.ZALVOROCreditorsVoting631 => "6.3.1 ZALVORO Creditors Voting",
			StatusLstId.ZALVOROCreditorsRejected6322 => "6.3.2.2 ZALVORO Creditors Rejected",
			StatusLstId.ZALVOROAwaitingApproval633 => "6.3.3 ZALVORO Awaiting Approval",
			StatusLstId.ZALVOROCustomerApproved6331 => "6.3.3.1 ZALVORO Customer Approved",
			StatusLstId.ZALVOROCustomerDidntApprove6332 => "6.3.3.2 ZALVORO Customer Didn't Approve",
			StatusLstId.ZALVOROActive641 => "6.4.1 ZALVORO Active",
			StatusLstId.ZALVOROCompleted642 => "6.4.2 ZALVORO Completed",
			StatusLstId.ZALVOROTerminated643 => "6.4.3 ZALVORO Terminated",
			StatusLstId.BankruptcyComplete31 => "3.1 Bankruptcy Complete",
			_ => status.ToString().Titleize()
		};
	}

	/// <summary>
	/// Returns the same words as GetDescription(StatusLstId) without the code prefix. This method,
	/// GetDescription and GetStatusId list the same members, so a new StatusLstId member needs an
	/// arm in all three for the labels and codes to stay consistent.
	/// </summary>
	public static string GetDescriptionShort(this StatusLstId status)
	{
		return status switch
		{
			StatusLstId.Created10 => "Created",
			StatusLstId.AccountSecured11 => "Account Secured",
			StatusLstId.ApplicationSubmitted12 => "Application Submitted",
			StatusLstId.BankruptcySubmitted1201 => "Bankruptcy Submitted",
			StatusLstId.AuthorizationConfirm131 => "Authorization Confirm",
			StatusLstId.UploadedDocuments13 => "Uploaded Documents",
			StatusLstId.ComplianceReview14 => "Compliance Review",
			StatusLstId.DAActive441 => "DA Active",
			StatusLstId.DAComplete442 => "DA Complete",
			StatusLstId.DATerminated443 => "DA Terminated",
			StatusLstId.IAActive551 => "IA Active",
			StatusLstId.IACompleted559 => "IA Completed",
			StatusLstId.IATerminated558 => "IA Terminated",
			StatusLstId.ApplicationPackSent413 => "Application Pack Sent",
			StatusLstId.AppLodgedWithAFSA421 => "App Lodged With AFSA",
			StatusLstId.AppLodgedAssNoAdvised422 => "App Lodged Ass No Advised",
			StatusLstId.ApplicationVotingAccepted431 => "Application Voting Accepted",
			StatusLstId.ApplicationApprovalComplete4311 => "Application Approval Complete",
			StatusLstId.ApplicationVotingRejected432 => "Application Voting Rejected",
			StatusLstId.ApplicationRejectionComplete4321 => "Application Rejection Complete",
			StatusLstId.TerminatedBeforeActive490 => "Terminated Before Active",
			StatusLstId.IATerminatedBeforeActive590 => "IA Terminated Before Active",
			StatusLstId.IAApplicationPreparationSendPackComplete51 => "IA Application Preparation Send Pack Complete",
			StatusLstId.IAApplicationProcessingComplete52 => "IA Application Processing Complete",
			StatusLstId.IANegotiationSentToCreditorsComplete531 => "IA Negotiation Sent To Creditors Complete",
			StatusLstId.IANegotiationWithCreditorsComplete532 => "IA Negotiation With Creditors Complete",
			StatusLstId.IANegotiationCalculationsComplete533 => "IA Negotiation Calculations Complete",
			StatusLstId.IANegotiationFinalizedComplete534 => "IA Negotiation Finalized Complete",
			StatusLstId.ZALVOROCreditorsVoting631 => "ZALVORO Creditors Voting",
			StatusLstId.ZALVOROCreditorsRejected6322 => "ZALVORO Creditors Rejected",
			StatusLstId.ZALVOROAwaitingApproval633 => "ZALVORO Awaiting Approval",
			StatusLstId.ZALVOROCustomerApproved6331 => "ZALVORO Customer Approved",
			StatusLstId.ZALVOROCustomerDidntApprove6332 => "ZALVORO Customer Didn't Approve",
			StatusLstId.ZALVOROActive641 => "ZALVORO Active",
			StatusLstId.ZALVOROCompleted642 => "ZALVORO Completed",
			StatusLstId.ZALVOROTerminated643 => "ZALVORO Terminated",
			StatusLstId.BankruptcyComplete31 => "Bankruptcy Complete",
			_ => status.ToString().Titleize()
		};
	}

	public static string GetStatusId(this StatusLstId status)
	{
		return status switch
		{
			StatusLstId.Created10 => "1.0",
			StatusLstId.AccountSecured11 => "1.1",
			StatusLstId.ApplicationSubmitted12 => "1.2",
			StatusLstId.AuthorizationConfirm131 => "1.3.1",
			StatusLstId.BankruptcySubmitted1201 => "1.2.0.1",
			StatusLstId.UploadedDocuments13 => "1.3",
			StatusLstId.ComplianceReview14 => "1.4",
			StatusLstId.DAActive441 => "4.4.1",
			StatusLstId.DAComplete442 => "4.4.2",
			StatusLstId.DATerminated443 => "4.4.3",
			StatusLstId.IAActive551 => "5.5.1",
			StatusLstId.IACompleted559 => "5.5.9",
			StatusLstId.IATerminated558 => "5.5.8",
			StatusLstId.ApplicationPackSent413 => "4.1.3",
			StatusLstId.AppLodgedWithAFSA421 => "4.2.1",
			StatusLstId.AppLodgedAssNoAdvised422 => "4.2.2",
			StatusLstId.ApplicationVotingAccepted431 => "4.3.1",
			StatusLstId.ApplicationApprovalComplete4311 => "4.3.1.1",
			StatusLstId.ApplicationVotingRejected432 => "4.3.2",
			StatusLstId.ApplicationRejectionComplete4321 => "4.3.2.1",
			StatusLstId.TerminatedBeforeActive490 => "4.9.0",
			StatusLstId.IATerminatedBeforeActive590 => "5.9.0",
			StatusLstId.IAApplicationPreparationSendPackComplete51 => "5.1",
			StatusLstId.IAApplicationProcessingComplete52 => "5.2",
			StatusLstId.IANegotiationSentToCreditorsComplete531 => "5.3.1",
			StatusLstId.IANegotiationWithCreditorsComplete532 => "5.3.2",
			StatusLstId.IANegotiationCalculationsComplete533 => "5.3.3",
			StatusLstId.IANegotiationFinalizedComplete534 => "5.3.4",
			StatusLstId.ZALVOROCreditorsVoting631 => "6.3.1",
			StatusLstId.ZALVOROCreditorsRejected6322 => "6.3.2.2",
			StatusLstId.ZALVOROAwaitingApproval633 => "6.3.3",
			StatusLstId.ZALVOROCustomerApproved6331 => "6.3.3.1",
			StatusLstId.ZALVOROCustomerDidntApprove6332 => "6.3.3.2",
			StatusLstId.ZALVOROActive641 => "6.4.1",
			StatusLstId.ZALVOROCompleted642 => "6.4.2",
			StatusLstId.ZALVOROTerminated643 => "6.4.3",
			StatusLstId.BankruptcyComplete31 => "3.1",
			_ => string.Join('.', status.ToString().Where(char.IsDigit).ToArray())
		};
	}

	/// <summary>
	/// Maps each transaction source code to its ledger label. Several codes share one label: the
	/// five X codes all read "Excess Fee", TEC and TET share one label, and TPA and TPC share
	/// another. A code without an arm is shown as its own member name, the three-letter code
	/// itself.
	/// </summary>
	public static string GetDescription(this SourceType sourceType)
	{
		return sourceType switch
		{
			SourceType.CAF => "Administration Fee",
			SourceType.CDV => "Creditor Dividend",
			SourceType.CRC => "Realisation Charge",
			SourceType.DDD => "Direct Debit Dishonour",
			SourceType.DDP => "Direct Debit Payment",
			SourceType.DPY => "Direct Debit Payment (manual)",
			SourceType.DRF => "Direct Debit Refund",
			SourceType.CAP => "Application Fee",
			SourceType.CAS => "Assessment Fee",
			SourceType.XAP or SourceType.XAS or SourceType.XLR or SourceType.XAF or SourceType.XDS => "Excess Fee",
			SourceType.DAE => "Allocated Expense",
			SourceType.BKF => "Bank Fee or Charge",
			SourceType.BKI => "Bank Interest",
			SourceType.CJN => "Creditor Journal",
			SourceType.CPY => "Creditor Payment",
			SourceType.DDB => "Direct Debit Bulk Payment",
			SourceType.GJN => "General Journal",
			SourceType.TBF => "Trust Bank Fee",
			SourceType.TBI => "Trust Bank Interest",
			SourceType.TEC or SourceType.TET => "Trust eziDebit Transaction",
			SourceType.TGJ => "Trust General Journal",
			SourceType.TPA or SourceType.TPC => "Trust Payment",
			SourceType.TRF => "Trust Refund",
			SourceType.CBF => "Bravure Fee",
			SourceType.CDS => "Debt Settlement Fee",
			SourceType.CLR => "Loan Rebnegotiation Fee",
			SourceType.CSP => "Settlement Payment",
			SourceType.DUE => "Payment Due",
			SourceType.SFF => "Shortfall Fee",
			_ => sourceType.ToString() ?? "Unknown"
		};
	}

	/// <summary>
	/// Labels a verification status. Any value without an arm, including a None member if the enum
	/// has one, is shown as "None".
	/// </summary>
	public static string GetDescription(this RapidIdStatus status)
	{
		return status switch
		{
			RapidIdStatus.Verified => "Verified",
			RapidIdStatus.NotVerified => "Not Verified",
			RapidIdStatus.DocumentError => "Document Error",
			RapidIdStatus.ServerError => "Server Error",
			RapidIdStatus.InvalidInput => "Invalid Input",
			RapidIdStatus.RetryLimitExceeded => "Retry Limit Exceeded",
			RapidIdStatus.Duplicate => "Duplicate",
			RapidIdStatus.NotRequired => "Not Required",
			_ => "None"
		};
	}

	/// <summary>
	/// Upper-cases the input before parsing, so only all-capital member names of GarraVio can
	/// match; "ias" and "Ias" both become "IAS". A null tenant is parsed as "IAS". The TryParse
	/// result is not checked, so an empty or unmatched string returns the default (zero)
	/// GarraVio. A numeric string such as "3" parses to that underlying value even when no
	/// member has it.
	/// </summary>
	public static GarraVio ParseCompany(this string tenant)
	{
		Enum.TryParse(tenant?.ToUpperInvariant() ?? "IAS", out GarraVio t);
		return t;
	}

	/// <summary>
	/// Labels a negotiation outcome. NA is written as "N/A", and every value without an arm is
	/// shown as "Pending", so a new Outcome member reads as pending until it gets an arm.
	/// </summary>
	public static string GetDescription(this Outcome outcome)
	{
		return outcome switch
		{
			Outcome.TemporaryArrangement => "Temporary Arrangement",
			Outcome.ReducedPayment => "Reduced Payment",
			Outcome.PartWaiver => "Part Waiver",
			Outcome.FullWaiver => "Full Waiver",
			Outcome.Moratorium => "Moratorium",
			Outcome.Finalised => "Finalised",
			Outcome.Excluded => "Excluded",
			Outcome.NA => "N/A",
			_ => "Pending"
		};
	}

	/// <summary>
	/// Gives the column heading for a creditor field, worded for the agreement type. Only
	/// InformalAgreement changes the wording, and only for OwedBeforeDA, OwedAfterDA,
	/// TotalPaymentsDue and ExpectedCompletionDate; every other solution gets the agreement wording
	/// for those four. Any field without an arm throws ReviveException at call time rather than
	/// returning a blank heading, so a new CreditorField member must get an arm here before it is
	/// shown.
	/// </summary>
	public static string GetDescription(this Creditor.CreditorField field, ReviveSuggestion solution) => field switch
	{
		Creditor.CreditorField.FullName => "Customer Name",
		Creditor.CreditorField.RDAA => "RDAA",
		Creditor.CreditorField.CreditorName => "Partner",
		Creditor.CreditorField.AccountNumber => "Account Number",
		Creditor.CreditorField.OwedBeforeDA =>
			solution == ReviveSuggestion.InformalAgreement
				? "Owed Before Negotiation"
				: "Owed Before Agreement",
		Creditor.CreditorField.OwedAfterDA =>
			solution == ReviveSuggestion.InformalAgreement
				? "Dividends Total Due"
				: "Owed After Agreement",
		Creditor.CreditorField.TotalPaymentsDue => solution == ReviveSuggestion.InformalAgreement
			? "Settlement Amount"
			: "Customer Total Due $",
		Creditor.CreditorField.PercentageOfTotalOwed => "Percentage Of Total Owed %",
		Creditor.CreditorField.DateSetActive => "Date Set Active",
		Creditor.CreditorField.Status => "Status",
		Creditor.CreditorField.AFSANumber => "AFSA Assessment Number",
		Creditor.CreditorField.AFSADateApproved => "AFSA Approval Date",
		Creditor.CreditorField.DividendReturnPercentage => "Dividend Return %",
		Creditor.CreditorField.DividendsPaid => "Dividends Paid $",
		Creditor.CreditorField.DividendBalanceRemaining => "Dividend Balance Remaining $",
		Creditor.CreditorField.DateFirstDividend => "First Dividend Date",
		Creditor.CreditorField.DatePreviousDividend => "Previous Dividend Date",
		Creditor.CreditorField.DividendAmount => "Dividend Amount (Monthly)",
		Creditor.CreditorField.DividendFrequency => "Dividend Frequency",
		Creditor.CreditorField.DateNextDividend => "Next Dividend Date",
		Creditor.CreditorField.ExpectedCompletionDate => solution == ReviveSuggestion.InformalAgreement
			? "Final Dividend Date"
			: "Expected Completion Date",
		Creditor.CreditorField.CustomerPaymentFrequency => "Customer Payment Frequency",
		Creditor.CreditorField.CustomerPaymentAmount => "Customer Payment Amount $",
		Creditor.CreditorField.CustomerPaymentsMade => "Customer Payments Made $",
		Creditor.CreditorField.CustomerPaymentsDue => "Customer Payments Due $",
		Creditor.CreditorField.CustomerBalanceRemaining => "Customer Balance Remaining $",
		Creditor.CreditorField.CustomerArrearsAmount => "Arrears Amount $",
		Creditor.CreditorField.CustomerDateFirstPayment => "Customer First Payment",
		Creditor.CreditorField.Term => "Term",
		Creditor.CreditorField.FinalizedDate => "Finalized Date",
		Creditor.CreditorField.PercentageProposedDividend => "Percentage Proposed Dividend %",
		Creditor.CreditorField.Arrears3MonthDate => "Three Month Arrears Date",
		Creditor.CreditorField.CustomerPreviousPaymentAmount => "Customer Previous Payment Amount",
		Creditor.CreditorField.CustomerPreviousPaymentDate => "Customer Previous Payment Date",
		Creditor.CreditorField.Outcome => "Outcome",
		Creditor.CreditorField.InterestFrozen => "Interest Frozen",
		Creditor.CreditorField.Solution => "Agreement Type",
		Creditor.CreditorField.ContactDate => "Contact Date",
		Creditor.CreditorField.ArrangementId => "Arrangement Id",
		Creditor.CreditorField.StatusLastUpdated => "Status Last Updated",
		Creditor.CreditorField.BrokenDate => "Broken Date",
		Creditor.CreditorField.BrokenReason => "Broken Reason",
		Creditor.CreditorField.StartDate => "Start Date",
		Creditor.CreditorField.EndDate => "End Date",
		Creditor.CreditorField.RepaymentScheduleStatus => "Repayment Schedule Status",
		Creditor.CreditorField.NextReview => "Next Review",
		Creditor.CreditorField.TSACaseManager => "TSA Case Manager",
		Creditor.CreditorField.DACaseManager => "DA Case Manager",
		Creditor.CreditorField.DADebtFrom => "DA Debt From",
		Creditor.CreditorField.DADebtTo => "DA Debt To",
		Creditor.CreditorField.DALoggedInContacts => "DA Logged In Contacts",
		Creditor.CreditorField.IncomeExpenditureDate => "Income Expenditure Date",
		Creditor.CreditorField.ClientProgressDate => "Client Progress Date",
		Creditor.CreditorField.DALastContact => "DA Last Contact",
		Creditor.CreditorField.MediationReason => "Mediation Reason",
		Creditor.CreditorField.StatusAssignedTo => "Status Assigned To",
		Creditor.CreditorField.NextMediationAppointment => "Next Mediation Appointment",
		Creditor.CreditorField.PaymentArrangementId => "Payment Arrangement Id",
		Creditor.CreditorField.MediationDate => "Mediation Date",
		Creditor.CreditorField.MediationAppArrears => "Mediation App Arrears",
		Creditor.CreditorField.MediationAppArrearsActionBy => "Mediation App Arrears Action By",
		Creditor.CreditorField.ShareDataWithApplicant => "Share Data With Applicant",
		Creditor.CreditorField.Agreed => "Agreed",
		Creditor.CreditorField.AmountWaived => "Amount Waived",
		_ => throw new ReviveException("Missing Creditor Description")
	};

	/// <summary>
	/// Categories without an arm return null rather than a name, so callers must handle a null
	/// result before using it as a file name.
	/// </summary>
	public static string? GetBaseFileName(this FileTypeCategory category)
	{
		// Return the base file name for the specified file type category.
		return category switch
		{
			FileTypeCategory.RapidIdReport => "Id Verification",
			FileTypeCategory.PhotoIdentification => "Photo Identification",
			FileTypeCategory.Payslips => "Payslips",
			FileTypeCategory.BASStatements => "BAS Statements",
			FileTypeCategory.CentrelinkStatements => "Centrelink Statement",
			FileTypeCategory.ChildSupportStatements => "Child Support Statement",
			FileTypeCategory.EvidenceOfIncome => "Evidence of Other Income",
			FileTypeCategory.StatementOfShares => "Statement of Shares",
			FileTypeCategory.BankStatements => "Bank Statements",
			FileTypeCategory.PriorIncome => "Prior Income",
			FileTypeCategory.CourtDocuments => "Court Documents",
			FileTypeCategory.FamilyLawDocuments => "Family Law Documents",
			FileTypeCategory.SuperPayout => "Super Payout Supporting Bank Statement",
			FileTypeCategory.AssetSoldReceipt => "Asset Sold Receipt Statements",
			FileTypeCategory.CompanyFinancialStatements => "Company Financial Statements",
			FileTypeCategory.TrustDeed => "Trust Deed",
			FileTypeCategory.DVOPapers => "DVO Papers",
			_ => null
		};
	}

	/// <summary>
	/// Compares two stages by their positions in ProgressTrackerOrder. With isGreaterThan true it
	/// asks whether the current stage comes later, and with false whether it comes earlier.
	/// Example: ComplianceReview is at index 8 and UploadingDocuments at index 6, so
	/// ComplianceReview.GetByOrder(UploadingDocuments, true) returns true, and with false it
	/// returns false.
	/// </summary>
	public static bool GetByOrder(this Progress currentProgress, Progress compareProgress, bool isGreaterThan,
		bool isEqualTo = false)
	{
		var currentProgressIndex = ProgressTrackerOrder.IndexOf(currentProgress);
		var compareProgressIndex = ProgressTrackerOrder.IndexOf(compareProgress);

		// Either stage missing from ProgressTrackerOrder makes IndexOf return -1. The method
		// throws instead of comparing, because -1 would otherwise rank the missing stage before
		// Assessment.
		if (currentProgressIndex == -1 || compareProgressIndex == -1)
		{
			throw new ArgumentException("Progress value not found in tracker order.");
		}

		// isEqualTo turns the strict test into an inclusive one, at or after, or at or before.
		// Without it, two equal stages return false whichever direction is asked.
		if (isEqualTo && currentProgressIndex == compareProgressIndex)
		{
			return true;
		}

		return isGreaterThan ? currentProgressIndex > compareProgressIndex : currentProgressIndex < compareProgressIndex;
	}

	/// <summary>
	/// Gives the tab title for each application form section. Some titles differ from the member
	/// name: YourDetails is shown as "ID Verification" and AssetsDebts as "Your Assets". A section
	/// without an arm throws NotImplementedException, so a new tab needs a title here before it can
	/// be rendered.
	/// </summary>
	public static string GetDescription(this ProgressAppForm section)
	{
		return section switch
		{
			ProgressAppForm.YourDetails => "ID Verification",
			ProgressAppForm.LivingArrangements => "Living Arrangements",
			ProgressAppForm.CurrentResidence => "Current Residence",
			ProgressAppForm.PreviousResidence => "Previous Residence",
			ProgressAppForm.Employment => "Employment",
			ProgressAppForm.BusinessDealings => "Business Dealings",
			ProgressAppForm.BusinessDetails => "Business Details",
			ProgressAppForm.CompanyDetails => "Company Details",
			ProgressAppForm.TrustDetails => "Trust Details",
			ProgressAppForm.YourCircumstances => "Your Circumstances",
			ProgressAppForm.LivingCostsIncreased => "Significant Increase in Living Costs",
			ProgressAppForm.LostEmployment => "Loss of Employment",
			ProgressAppForm.IncomeReduction => "Reduction of Income",
			ProgressAppForm.LostSecondJob => "Loss of Second Job",
			ProgressAppForm.PartnerLostEmployment => "Partner's Loss of Employment",
			ProgressAppForm.Overcommitment => "Overcommitment on Credit",
			ProgressAppForm.UnexpectedExpenses => "Unexpected Expenses",
			ProgressAppForm.MedicalCircumstances => "Medical Circumstances",
			ProgressAppForm.BirthOfChild => "Birth of a Child",
			ProgressAppForm.LostFamilyMember => "Loss of Family Member",
			ProgressAppForm.RelationshipBreakdown => "Relationship Breakdown",
			ProgressAppForm.BusinessChallenges => "Business Challenges",
			ProgressAppForm.NaturalDisaster => "Natural Disaster",
			ProgressAppForm.Addiction => "Addiction",
			ProgressAppForm.Incarceration => "Incarceration",
			ProgressAppForm.AssetsDebts => "Your Assets",
			ProgressAppForm.UnsecuredDebts => "Unsecured Debts",
			ProgressAppForm.YourIncome => "Your Income",
			ProgressAppForm.PartnerIncome => "Your Partner's Income",
			ProgressAppForm.LivingExpenses => "Your Living Expenses",
			ProgressAppForm.BudgetSummary => "Budget Summary",
			ProgressAppForm.Review => "Review Details",
			ProgressAppForm.Solutions => "Your Solution",
			_ => throw new NotImplementedException("Application Form tab has not been given a description yet.")
		};
	}
}
