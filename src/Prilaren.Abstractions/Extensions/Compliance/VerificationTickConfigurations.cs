/*
 * Defines fixed sets of ComplianceItem enum values for a compliance verification checklist: one
 * set of 33 section headers, and per-section sets of the field items belonging to each section.
 * Every member is an expression-bodied static property, so each read builds a fresh HashSet that
 * the caller may change without affecting any other caller or later read. Nothing in the class
 * links a header to its field set; the pairing shows only in the names. Some values, such as
 * Circumstances, PreviousResidence, BusinessChallenges and Expenses, appear both as a header and
 * inside a field set, so a single item may be looked up in either role.
 */
using Prilaren.Abstractions.Enums;

namespace Prilaren.Abstractions.Extensions.Compliance;

/// <summary>
/// Stateless holder of item sets; being static and having no fields, it needs no setup and has no
/// call order.
/// </summary>
public static class VerificationTickConfigurations
{
    /// <summary>
    /// Collects the 33 section-level items, ordered like a checklist, but HashSet enumeration order
    /// is not guaranteed, so code that needs this order must not rely on iterating the set. Use it
    /// for membership tests such as Contains. Because of the =&gt; body, every access allocates a
    /// new set, so cache it in a local when checking many items in a loop.
    /// </summary>
    public static HashSet<ComplianceItem> VerificationTickHeaders => [
        ComplianceItem.IdVerification,
        ComplianceItem.LivingArrangements,
        ComplianceItem.CurrentResidence,
        ComplianceItem.PreviousResidence,
        ComplianceItem.Employment,
        ComplianceItem.BusinessDetails,
        ComplianceItem.CompanyDetails,
        ComplianceItem.TrustDetails,
        ComplianceItem.Circumstances,
        ComplianceItem.LivingCosts,
        ComplianceItem.LossOfEmployment,
        ComplianceItem.ReductionOfIncome,
        ComplianceItem.LossSecondJob,
        ComplianceItem.PartnerLossEmployment,
        ComplianceItem.OvercommitmentOnCredit,
        ComplianceItem.UnexpectedExpenses,
        ComplianceItem.MedicalCircumstances,
        ComplianceItem.BirthOfChild,
        ComplianceItem.LossOfFamilyMember,
        ComplianceItem.RelationshipBreakdown,
        ComplianceItem.BusinessChallenges,
        ComplianceItem.NaturalDisaster,
        ComplianceItem.Addiction,
        ComplianceItem.Incarceration,
        ComplianceItem.Asset,
        ComplianceItem.SecuredDebt,
        ComplianceItem.UnsecuredDebt,
        ComplianceItem.Income,
        ComplianceItem.PartnerIncome,
        ComplianceItem.Expenses,
        ComplianceItem.BudgetSummary,
        ComplianceItem.ReviewDATerms,
        ComplianceItem.ReviewInformalTerms
    ];

    /// <summary>
    /// Contact and identity-document items. The collection expression fills a HashSet with the
    /// enum's default equality, so listing a value twice would quietly keep one copy.
    /// </summary>
    public static HashSet<ComplianceItem> IdVerificationFields => [
        ComplianceItem.Email,
            ComplianceItem.Phone,
            ComplianceItem.VerificationMethod,
            ComplianceItem.LicenceState,
            ComplianceItem.LicenceNumber,
            ComplianceItem.LicenceCardNumber,
            ComplianceItem.TravelExpiry
    ];

    /// <summary>
    /// Holds PartnerGrossIncome alongside MaritalStatus, so a partner's income is grouped under
    /// living arrangements here as well as under the separate partner income set.
    /// </summary>
    public static HashSet<ComplianceItem> LivingArrangementsFields => [
        ComplianceItem.MaritalStatus,
            ComplianceItem.PartnerGrossIncome
    ];

    /// <summary>
    /// Only the two address lines are listed here; the current residence's value and secured flag
    /// live in CurrentResidenceAssetFields instead.
    /// </summary>
    public static HashSet<ComplianceItem> CurrentResidenceFields => [
        ComplianceItem.CurrentAddressLine1,
            ComplianceItem.CurrentAddressLine2
    ];

    /// <summary>
    /// Includes PreviousResidence itself, which is also a header, plus ownership and sale items for
    /// the earlier property.
    /// </summary>
    public static HashSet<ComplianceItem> PreviousResidenceFields => [
        ComplianceItem.PreviousResidence,
            ComplianceItem.PreviousAddressLine1,
            ComplianceItem.PreviousAddressLine2,
            ComplianceItem.OwnProperty,
            ComplianceItem.SellProperty
    ];

    /// <summary>
    /// Employment status, role, take-home pay and hours worked.
    /// </summary>
    public static HashSet<ComplianceItem> EmploymentFields => [
        ComplianceItem.EmploymentStatus,
            ComplianceItem.EmployedAs,
            ComplianceItem.TakeHomePay,
            ComplianceItem.HoursWorked
    ];

    /// <summary>
    /// Business identity items; company and trust specifics are kept in the two sets that follow.
    /// </summary>
    public static HashSet<ComplianceItem> BusinessDetailsFields => [
        ComplianceItem.BusinessName,
            ComplianceItem.ABN,
            ComplianceItem.StartedOperating
    ];

    /// <summary>
    /// Company-specific identifiers, kept apart from the general business details.
    /// </summary>
    public static HashSet<ComplianceItem> CompanyDetailsFields => [
        ComplianceItem.ACN,
            ComplianceItem.TradingName
    ];

    /// <summary>
    /// Trust identity, address and distribution items.
    /// </summary>
    public static HashSet<ComplianceItem> TrustDetailsFields => [
        ComplianceItem.TrustName,
            ComplianceItem.TrusteeNames,
            ComplianceItem.TrustAddressLine1,
            ComplianceItem.TrustAddressLine2,
            ComplianceItem.TransferredAssets,
            ComplianceItem.Distribution,
            ComplianceItem.ReceiveDistribution
    ];

    /// <summary>
    /// Contains Circumstances, which is also a header, together with summary and progress items.
    /// </summary>
    public static HashSet<ComplianceItem> CircumstancesFields => [
        ComplianceItem.UpToDate,
            ComplianceItem.StepsTaken,
            ComplianceItem.YearFinalised,
            ComplianceItem.Circumstances,
            ComplianceItem.SupportingSummary
    ];

    /// <summary>
    /// Reasons and cost categories for the rise in living costs, each with a free-text other entry.
    /// </summary>
    public static HashSet<ComplianceItem> LivingCostsFields => [
        ComplianceItem.LivingCostsReasons,
         ComplianceItem.LivingCostsOtherReasons,
         ComplianceItem.LivingCostsWhichCosts,
         ComplianceItem.LivingCostsOtherCosts,
         ComplianceItem.LivingCostsEssentialServices,
         ComplianceItem.LivingCostsBeforeIncrease
    ];

    /// <summary>
    /// Items for a lost main job, including whether and when new work was found.
    /// </summary>
    public static HashSet<ComplianceItem> LossEmploymentFields => [
        ComplianceItem.LostEmploymentWhenOccured,
         ComplianceItem.LostEmploymentGainedNewEmployment,
         ComplianceItem.LostEmploymentDateNewEmployment,
         ComplianceItem.LostEmploymentReasonLostEmployment,
         ComplianceItem.LostEmploymentOtherReason
    ];

    /// <summary>
    /// Cause, timing, expected return of hours and reasons for reduced income.
    /// </summary>
    public static HashSet<ComplianceItem> ReductionIncomeFields => [
        ComplianceItem.ReducedIncomeCause,
         ComplianceItem.ReducedIncomeOtherCause,
         ComplianceItem.ReducedIncomeWhenOccured,
         ComplianceItem.ReducedIncomeExpectHoursReturn,
         ComplianceItem.ReducedIncomeDateHoursReturn,
         ComplianceItem.ReducedIncomeReason,
         ComplianceItem.ReducedIncomeOtherReason
    ];

    /// <summary>
    /// Timing and reasons for losing a second job, and whether the person is looking for another.
    /// </summary>
    public static HashSet<ComplianceItem> LossSecondJobFields => [
        ComplianceItem.Lost2ndEmploymentWhenOccured,
         ComplianceItem.Lost2ndEmploymentReason,
         ComplianceItem.Lost2ndEmploymentOtherReason,
         ComplianceItem.Lost2ndEmploymentLooking
    ];

    /// <summary>
    /// Mirrors the own-job loss set for a partner's lost employment.
    /// </summary>
    public static HashSet<ComplianceItem> PartnerLossEmploymentFields => [
        ComplianceItem.PartnerLostEmploymentWhenOccured,
         ComplianceItem.PartnerLostEmploymentNewEmployment,
         ComplianceItem.PartnerLostEmploymentDateStartNewJob,
         ComplianceItem.PartnerLostEmploymentReason,
         ComplianceItem.PartnerLostEmploymentOtherReason
    ];

    /// <summary>
    /// Reasons for overcommitment on credit plus budgeting complications.
    /// </summary>
    public static HashSet<ComplianceItem> OvercommitmentCreditFields => [
       ComplianceItem.OvercommitmentReasons,
         ComplianceItem.OvercommitmentOtherReason,
         ComplianceItem.BudgetingComplications
   ];

    /// <summary>
    /// Timing, type and reasons for an unexpected expense.
    /// </summary>
    public static HashSet<ComplianceItem> UnexpectedExpensesFields => [
        ComplianceItem.UnexpectedExpenseWhenOccured,
         ComplianceItem.UnexpectedExpenseTypeOfExpense,
         ComplianceItem.UnexpectedExpenseReasons,
         ComplianceItem.UnexpectedExpenseOtherReason
    ];

    /// <summary>
    /// At 10 items this is one of the larger hardship sets: who is affected, when, costs and
    /// medical certificate details.
    /// </summary>
    public static HashSet<ComplianceItem> MedicalCircumstancesFields => [
        ComplianceItem.MedicalWhatCircumstances,
         ComplianceItem.MedicalWhoHealthIssue,
         ComplianceItem.MedicalWhenOccured,
         ComplianceItem.MedicalReasons,
         ComplianceItem.MedicalOtherReason,
         ComplianceItem.MedicalTypeOfExpense,
         ComplianceItem.MedicalOtherExpenses,
         ComplianceItem.MedicalDateStarted,
         ComplianceItem.MedicalCertificate,
         ComplianceItem.MedicalCertificateDate
    ];

    /// <summary>
    /// Timing and reasons linked to a child's birth.
    /// </summary>
    public static HashSet<ComplianceItem> BirthOfChildFields => [
        ComplianceItem.BirthWhenOccured,
         ComplianceItem.BirthReasons,
         ComplianceItem.BirthOtherReason
    ];

    /// <summary>
    /// Relationship to the family member who died, timing, reasons, and any new responsibilities or
    /// legal disputes.
    /// </summary>
    public static HashSet<ComplianceItem> LossFamilyMemberFields => [
        ComplianceItem.LossFamilyRelationship,
         ComplianceItem.LossFamilyOtherRelationship,
         ComplianceItem.LossFamilyWhenOccured,
         ComplianceItem.LossFamilyReasons,
         ComplianceItem.LossFamilyOtherReason,
         ComplianceItem.LossFamilyAdditionalResponsibilties,
         ComplianceItem.LossFamilyOngoingLegalDisputes
    ];

    /// <summary>
    /// Support payments, extra debts, living costs, employment impact and legal disputes after a
    /// relationship breakdown.
    /// </summary>
    public static HashSet<ComplianceItem> RelationshipBreakdownFields => [
        ComplianceItem.RelationshipBreakdownWhenOccured,
         ComplianceItem.RelationshipBreakdownPayingSupport,
         ComplianceItem.RelationshipBreakdownAdditionalDebts,
         ComplianceItem.RelationshipBreakdownAdditionalDebtAmount,
         ComplianceItem.RelationshipBreakdownHigherLivingCosts,
         ComplianceItem.RelationshipBreakdownAffectEmployment,
         ComplianceItem.RelationshipBreakdownAffectEmploymentReasons,
         ComplianceItem.RelationshipBreakdownAdditionalResponsibilties,
         ComplianceItem.RelationshipBreakdownOngoingLegalDisputes
    ];

    /// <summary>
    /// Includes BusinessChallenges, which is also a header, together with structure, operating
    /// status and reasons.
    /// </summary>
    public static HashSet<ComplianceItem> BusinessChallengesFields => [
        ComplianceItem.BusinessStructure,
         ComplianceItem.BusinessChallenges,
         ComplianceItem.BusinessOperating,
         ComplianceItem.BusinessReasons,
         ComplianceItem.BusinessOtherReason
    ];

    /// <summary>
    /// When and what occurred, its impact, and the effect on the ability to pay.
    /// </summary>
    public static HashSet<ComplianceItem> NaturalDisasterFields => [
        ComplianceItem.DisasterWhenOccured,
         ComplianceItem.DisasterWhatOccured,
         ComplianceItem.DisasterImpact,
         ComplianceItem.DisasterAbilityToPay,
         ComplianceItem.DisasterOtherReason
    ];

    /// <summary>
    /// Type of addiction, current status, help sought or needed, and reasons.
    /// </summary>
    public static HashSet<ComplianceItem> AddictionFields => [
        ComplianceItem.AddictionsWhatAddictions,
         ComplianceItem.AddictionsAdditionalInformation,
         ComplianceItem.AddictionsStillStruggling,
         ComplianceItem.AddictionsSoughtHelp,
         ComplianceItem.AddictionsWhenReceiveHelp,
         ComplianceItem.AddictionsRequireSupport,
         ComplianceItem.AddictionsReasons,
         ComplianceItem.AddictionsOtherReason
    ];

    /// <summary>
    /// Start, end and release timing for incarceration, plus reasons.
    /// </summary>
    public static HashSet<ComplianceItem> IncarcerationFields => [
        ComplianceItem.IncarcerationWhenOccured,
         ComplianceItem.IncarcerationEnded,
         ComplianceItem.IncarcerationWhenEnded,
         ComplianceItem.IncarcerationWhenReleased,
         ComplianceItem.IncarcerationReasons,
         ComplianceItem.IncarcerationOtherReason
    ];

    /// <summary>
    /// 16 general asset items covering property, named assets, joint ownership and vehicles, kept
    /// separate from the residence-linked asset items below.
    /// </summary>
    public static HashSet<ComplianceItem> AssetOwnedFields => [
        ComplianceItem.AssetType,
        ComplianceItem.AssetSecured,
        ComplianceItem.AssetPropertyAddressLine1,
        ComplianceItem.AssetPropertyAddressLine2,
        ComplianceItem.AssetPropertyStillOwn,
        ComplianceItem.AssetPropertyValue,
        ComplianceItem.AssetPropertyForSale,
        ComplianceItem.AssetPropertyDateSold,
        ComplianceItem.AssetName,
        ComplianceItem.AssetDescription,
        ComplianceItem.AssetValue,
        ComplianceItem.AssetJoint,
        ComplianceItem.AssetPercentOwned,
        ComplianceItem.AssetResaleValue,
        ComplianceItem.AssetVehicleDetails,
        ComplianceItem.AssetVehicleTransmission
    ];

    /// <summary>
    /// Value and secured flag of the current residence when it is handled as an asset.
    /// </summary>
    public static HashSet<ComplianceItem> CurrentResidenceAssetFields => [
        ComplianceItem.CurrentPropertyValue,
        ComplianceItem.CurrentSecured,
    ];

    /// <summary>
    /// Value and secured flag of the previous residence when it is handled as an asset.
    /// </summary>
    public static HashSet<ComplianceItem> PreviousResidenceAssetFields => [
        ComplianceItem.PreviousPropertyValue,
        ComplianceItem.PreviousSecured,
    ];

    /// <summary>
    /// Merges the three asset sets into one. ToHashSet drops repeats, but the three sources share
    /// no value, so the result has 16 + 2 + 2 = 20 items. Each read rebuilds all three sources and
    /// the merge.
    /// </summary>
    public static HashSet<ComplianceItem> CombinedAssetsOwnedFields =>
        AssetOwnedFields.Concat(CurrentResidenceAssetFields).Concat(PreviousResidenceAssetFields).ToHashSet();

    /// <summary>
    /// The 9 per-creditor secured items; every one also appears in SecuredDebtFields, which adds
    /// creditor name, status, nature and amount items.
    /// </summary>
    public static HashSet<ComplianceItem> SecuredDebtCreditorFields => [
        ComplianceItem.SecuredAccountNumber,
        ComplianceItem.SecuredAmountOwing,
        ComplianceItem.SecuredMinimumRepayment,
        ComplianceItem.SecuredJointDebt,
        ComplianceItem.SecuredRequestHardship,
        ComplianceItem.SecuredIsSecurityGuarantor,
        ComplianceItem.SecuredArrears,
        ComplianceItem.SecuredSecurity,
        ComplianceItem.SecuredGuarantor,
    ];

    /// <summary>
    /// The 9 per-creditor unsecured items, all contained in UnsecuredDebtFields; the names differ
    /// from the secured ones (UnsecuredJoint versus SecuredJointDebt), so match items by value and
    /// not by name pattern.
    /// </summary>
    public static HashSet<ComplianceItem> UnsecuredDebtCreditorFields => [
        ComplianceItem.UnsecuredAccountNumber,
        ComplianceItem.UnsecuredAmountOwing,
        ComplianceItem.UnsecuredMinimumRepayment,
        ComplianceItem.UnsecuredJoint,
        ComplianceItem.UnsecuredRequestedHardship,
        ComplianceItem.UnsecuredIsSecurityGuarantor,
        ComplianceItem.UnsecuredArrears,
        ComplianceItem.UnsecuredSecurity,
        ComplianceItem.UnsecuredGuarantor,
    ];

    /// <summary>
    /// Full secured debt set of 17 items, a superset of SecuredDebtCreditorFields.
    /// </summary>
    public static HashSet<ComplianceItem> SecuredDebtFields => [
        ComplianceItem.SecuredAccountNumber,
        ComplianceItem.SecuredCreditorName,
        ComplianceItem.SecuredAmountOwing,
        ComplianceItem.SecuredMinimumRepayment,
        ComplianceItem.SecuredJointDebt,
        ComplianceItem.SecuredRequestHardship,
        ComplianceItem.SecuredDebtStatus,
        ComplianceItem.SecuredDebtNature,
        ComplianceItem.SecuredRelatedCreditor,
        ComplianceItem.SecuredCreditorRelationship,
        ComplianceItem.SecuredDebtAmount,
        ComplianceItem.SecuredPurchaseDebt,
        ComplianceItem.SecuredAmountPaid,
        ComplianceItem.SecuredIsSecurityGuarantor,
        ComplianceItem.SecuredArrears,
        ComplianceItem.SecuredSecurity,
        ComplianceItem.SecuredGuarantor,
    ];

    /// <summary>
    /// Full unsecured debt set of 20 items, a superset of UnsecuredDebtCreditorFields; it adds
    /// items the secured set lacks, such as UnsecuredOpenDate, UnsecuredContingentDebt and
    /// UnsecuredExcludeThreshold.
    /// </summary>
    public static HashSet<ComplianceItem> UnsecuredDebtFields => [
        ComplianceItem.UnsecuredDebtType,
        ComplianceItem.UnsecuredCreditorName,
        ComplianceItem.UnsecuredRelatedCreditor,
        ComplianceItem.UnsecuredCreditorRelationship,
        ComplianceItem.UnsecuredPurchaseDebt,
        ComplianceItem.UnsecuredDebtAmount,
        ComplianceItem.UnsecuredAmountPaid,
        ComplianceItem.UnsecuredAccountNumber,
        ComplianceItem.UnsecuredAmountOwing,
        ComplianceItem.UnsecuredMinimumRepayment,
        ComplianceItem.UnsecuredJoint,
        ComplianceItem.UnsecuredOpenDate,
        ComplianceItem.UnsecuredRequestedHardship,
        ComplianceItem.UnsecuredDebtStatus,
        ComplianceItem.UnsecuredContingentDebt,
        ComplianceItem.UnsecuredExcludeThreshold,
        ComplianceItem.UnsecuredIsSecurityGuarantor,
        ComplianceItem.UnsecuredArrears,
        ComplianceItem.UnsecuredSecurity,
        ComplianceItem.UnsecuredGuarantor,
    ];

    /// <summary>
    /// Applicant income sources, 12 items.
    /// </summary>
    public static HashSet<ComplianceItem> IncomeFields => [
        ComplianceItem.WagesJob1,
        ComplianceItem.WagesJob2,
        ComplianceItem.SoleTrader,
        ComplianceItem.NonTaxableCentrelink,
        ComplianceItem.TaxableCentrelink,
        ComplianceItem.IncomeTrust,
        ComplianceItem.NonTaxableBenefits,
        ComplianceItem.ChildOrSpouseMaintenance,
        ComplianceItem.NetRental,
        ComplianceItem.OtherTaxable,
        ComplianceItem.PaymentsFromDependantsTowardSecuredDebts,
        ComplianceItem.SupportOther
    ];

    /// <summary>
    /// Partner income sources, 11 items: it matches IncomeFields one for one except that it has no
    /// counterpart to IncomeTrust.
    /// </summary>
    public static HashSet<ComplianceItem> PartnerIncomeFields => [
        ComplianceItem.PartnerWagesJob1,
        ComplianceItem.PartnerWagesJob2,
        ComplianceItem.PartnerSoleTrader,
        ComplianceItem.PartnerNonTaxableCentrelink,
        ComplianceItem.PartnerTaxableCentrelink,
        ComplianceItem.PartnerNonTaxableBenefits,
        ComplianceItem.PartnerChildOrSpouseMaintenance,
        ComplianceItem.PartnerNetRental,
        ComplianceItem.PartnerOtherTaxable,
        ComplianceItem.PartnerPaymentsFromDependantsTowardSecuredDebts,
        ComplianceItem.PartnerSupportOther
    ];

    /// <summary>
    /// Its only member is Expenses, the same value as the Expenses header.
    /// </summary>
    public static HashSet<ComplianceItem> ExpensesFields => [
        ComplianceItem.Expenses,
    ];

    /// <summary>
    /// Its only member is BankStatements.
    /// </summary>
    public static HashSet<ComplianceItem> BudgetSummaryFields => [
        ComplianceItem.BankStatements,
    ];

    /// <summary>
    /// Review figures in two groups by suffix: 13 ending in DA and 9 ending in IA. The IA group has
    /// no realisation charge and no threshold items, so code that pairs the groups by name must
    /// allow for unmatched DA items.
    /// </summary>
    public static HashSet<ComplianceItem> AdminReviewFields => [
        ComplianceItem.SurplusDA,
        ComplianceItem.PaymentDA,
        ComplianceItem.NumberOfPaymentsDA,
        ComplianceItem.TotalPaymentsMadeDA,
        ComplianceItem.DividendDA,
        ComplianceItem.RealisationChargeDA,
        ComplianceItem.AdminFeeDA,
        ComplianceItem.IncomeThresholdDA,
        ComplianceItem.AssetThresholdDA,
        ComplianceItem.DebtThresholdDA,
        ComplianceItem.IncomeRatioDA,
        ComplianceItem.SurplusRatioDA,
        ComplianceItem.UnsecuredDebtRatioDA,
        ComplianceItem.SurplusIA,
        ComplianceItem.PaymentIA,
        ComplianceItem.NumberOfPaymentsIA,
        ComplianceItem.TotalPaymentsMadeIA,
        ComplianceItem.DividendIA,
        ComplianceItem.AdminFeeIA,
        ComplianceItem.IncomeRatioIA,
        ComplianceItem.SurplusRatioIA,
        ComplianceItem.UnsecuredDebtRatioIA
    ];
}
