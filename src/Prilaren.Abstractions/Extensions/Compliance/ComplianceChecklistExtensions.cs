/*
 * Decides which compliance checklist items apply to an application form and rolls their review
 * states up into single statuses and messages. A set of ComplianceReferenceBoxModel is split,
 * using static configuration lists, into reference boxes judged by their latest status-bearing
 * note and verification ticks judged by their own Status. Each part is filtered by IsRequired
 * against the form before use. Reductions rank Pending over Verified over Approved, so one open
 * item holds back its group, while the invalid-status filters compare enum values numerically and
 * feed a capped error message. Per-header helpers validate section data, build display titles and
 * check edit rights.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Claims;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Forms;
using Humanizer;
using System.Text.Json;
using Prilaren.Abstractions.Constants;
using Prilaren.Abstractions.Constants.ApplicationForm;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Validators.ApplicationForm;

namespace Prilaren.Abstractions.Extensions.Compliance;

/// <summary>
/// Holds no fields. Every member reads only its arguments and the static configuration lists. The
/// only output the class writes itself is the optional console listing in the two aggregation
/// overloads.
/// </summary>
public static class ComplianceChecklistExtensions
{
    /// <summary>
    /// True only for the two agreement solutions. Any other DefaultSolution value, including the
    /// enum's default, gives false.
    /// </summary>
    public static bool IsComplianceRequired(this AppFormDataModel formData)
    {
        return formData.DefaultSolution is ReviveSuggestion.InformalAgreement or ReviveSuggestion.DebtAgreement;
    }

    /// <summary>
    /// Maps each listed ReferenceItem to a fixed display label. Values not listed fall to the
    /// discard arm and are shown as "? " followed by the enum's ToString, for example an undefined
    /// value 99 becomes "? 99". Because of that arm, an unlisted value yields a marked label rather
    /// than a SwitchExpressionException.
    /// </summary>
    public static string Name(this ReferenceItem item)
        => item switch
           {
               ReferenceItem.Control => "Control",
               ReferenceItem.General => "General",
               ReferenceItem.Soa1 => "SoA 1",
               ReferenceItem.Soa2 => "SoA 2",
               ReferenceItem.Soa3 => "SoA 3",
               ReferenceItem.Soa4 => "SoA 4",
               ReferenceItem.Soa5 => "SoA 5",
               ReferenceItem.Soa6 => "SoA 6",
               ReferenceItem.Soa7 => "SoA 7",
               ReferenceItem.Soa8 => "SoA 8",
               ReferenceItem.Soa9 => "SoA 9",
               ReferenceItem.Soa10 => "SoA 10",
               ReferenceItem.SoaDec => "SoA Declaration",
               ReferenceItem.DapEsA => "DAP ES A",
               ReferenceItem.EsB => "ES B",
               ReferenceItem.EsC => "ES C",
               ReferenceItem.EsD => "ES D",
               ReferenceItem.EsE => "ES E",
               ReferenceItem.EsI => "ES I",
               ReferenceItem.EsJ => "ES J",
               ReferenceItem.EsK => "ES K",
               ReferenceItem.EsL => "ES L",
               ReferenceItem.EsM => "ES M",
               ReferenceItem.Available => "Available",
               ReferenceItem.Calculation => "Calculation",
               ReferenceItem.Summary => "Summary",
               ReferenceItem.PayBy => "Pay By",
               ReferenceItem.AFSAForms => "AFSA Forms",
               ReferenceItem.SendPack => "Send Pack",
               ReferenceItem.Debtor => "Debtor",
               _ => $"? {item}"
           };

    /// <summary>
    /// A user in the dwa role may edit any item that is not yet Approved, while a user in the cst
    /// role may edit only Pending items. A user in both roles gets the wider dwa rule. Example: an
    /// item at Verified is editable by dwa but not by cst, and an Approved item by neither.
    /// </summary>
    public static bool FieldUpdateAuthorizeUser(this ClaimsPrincipal user, VerificationStatus status)
    {
        // && binds tighter than ||, so this reads as (dwa and not Approved) or (cst and Pending)
        // without extra parentheses.
        return user.IsInRole("dwa") && status != VerificationStatus.Approved ||
               user.IsInRole("cst") && status == VerificationStatus.Pending;
    }

    /// <summary>
    /// Reduces statuses to the least advanced one by priority: any Pending wins, otherwise any
    /// Verified, otherwise Approved. Every other value, Rejected included, counts as Approved, and
    /// so does an empty sequence. Example: [Approved, Verified, Approved] gives Verified,
    /// [Verified, Pending] gives Pending, and [] gives Approved.
    /// </summary>
    public static VerificationStatus GetHighestVerificationStatus(this IEnumerable<VerificationStatus> verificationStatuses)
    {
        // The source is enumerated once per Any call, up to twice, so a lazy query passed in is
        // re-run for each check.
        if (verificationStatuses.Any(x => x == VerificationStatus.Pending))
            return VerificationStatus.Pending;
        // Reached only when no Pending value was found, so Verified outranks Approved but never
        // Pending.
        if (verificationStatuses.Any(x => x == VerificationStatus.Verified))
            return VerificationStatus.Verified;
        // Only reached when neither Pending nor Verified is present. A Rejected status therefore
        // cannot hold back approval through this method unless it is mapped to another value
        // first, as GetReferenceNotesRank does for reference boxes.
        return VerificationStatus.Approved;
    }

    /// <summary>
    /// Same reduction for items that carry their own Status. With showConsole set, it first prints
    /// the ItemName of each Pending item to standard output, then projects the statuses and reduces
    /// them.
    /// </summary>
    public static VerificationStatus GetHighestVerificationStatus(this IEnumerable<IComplianceVerification> verificationGroup, bool showConsole = false)
    {
        // The printing is purely diagnostic and does not affect the returned status.
        if (showConsole)
        {
            // When showConsole is set, the sequence is walked here and again by the projection
            // below, so a lazy source runs twice.
            foreach (var complianceVerification in verificationGroup)
            {
                // Only Pending items are printed, matching the value that dominates the reduction.
                if (complianceVerification.Status == VerificationStatus.Pending)
                    Console.WriteLine(complianceVerification.ItemName);
            }
        }

        // Delegates to the status overload, so the Pending-over-Verified-over-Approved rule and
        // the empty-gives-Approved rule apply unchanged.
        return verificationGroup.Select(x => x.Status).GetHighestVerificationStatus();
    }

    /// <summary>
    /// The latest note that carries a status decides the box. Notes are sorted newest first by
    /// DateTimeUtc and the first one with a non-null Status wins, so a newer note without a status
    /// does not clear an older verdict. Returns null when the box has no notes or none of them has
    /// a status.
    /// </summary>
    public static VerificationStatus? GetReferenceNotesStatus(this ComplianceReferenceBoxModel referenceBox)
    {
        // OrderByDescending is a stable sort, so among notes with equal timestamps the one earlier
        // in Notes is taken. Example: a Verified note at 09:00 and a status-less note at 10:00
        // give Verified; adding an Approved note at 11:00 gives Approved.
        return referenceBox.Notes
                           .OrderByDescending(x => x.DateTimeUtc)
                           .FirstOrDefault(x => x.Status != null)?.Status;
    }

    /// <summary>
    /// A box with no status-bearing note is ranked as the enum's default value, because
    /// GetValueOrDefault is applied to the null; a rejected box ranks as Pending. The optional console output lists boxes whose
    /// resolved status equals Pending.
    /// </summary>
    public static VerificationStatus GetHighestReferenceNotesStatus(this IEnumerable<ComplianceReferenceBoxModel> referenceBoxes, bool displayConsole = false)
    {
        // Console output is diagnostic only and runs before the reduction, walking the boxes a
        // second time.
        if (displayConsole)
        {
            // Each box's notes are sorted here and again when its rank is computed below.
            foreach (var x in referenceBoxes)
            {
                // This test uses the raw latest status, not the rank that decides the result. A
                // box whose latest status is Rejected is therefore not printed, although it still
                // counts as Pending in the returned value.
                if (GetReferenceNotesStatus(x).GetValueOrDefault() == VerificationStatus.Pending)
                    Console.WriteLine(x.ItemName);
            }
        }

        // Example: boxes whose latest statuses are Approved, Rejected and none rank as Approved,
        // Pending, Pending, so the result is Pending. All boxes Approved give Approved, and an
        // empty set also gives Approved.
        return referenceBoxes.Select(GetReferenceNotesRank).GetHighestVerificationStatus();
    }

    /// <summary>
    /// A box's latest note status as the approval ranks it: no status counts as the enum's default
    /// (Pending), and a rejected box, numbered above Approved, counts as Pending too.
    /// </summary>
    private static VerificationStatus GetReferenceNotesRank(ComplianceReferenceBoxModel referenceBox) =>
        GetReferenceNotesStatus(referenceBox) is { } status and not VerificationStatus.Rejected ? status : VerificationStatus.Pending;

    /// <summary>
    /// Overall checklist status for a form. Required reference boxes are ranked by their notes, and
    /// required verification ticks by their own Status. The two partial results are then reduced
    /// again, so either part being Pending makes the whole Pending.
    /// </summary>
    public static VerificationStatus GetComplianceReferencesStatus(this HashSet<ComplianceReferenceBoxModel> complianceReferences, AppFormDataModel formData)
    {
        // Only items configured as reference boxes that IsRequired for this form take part, so
        // items that do not apply to the form never hold the status back.
        var referenceBoxes = complianceReferences.Where(x => x.ItemName.IsReferenceBox() && x.IsRequired(formData)).ToHashSet();
        // VerificationTickFields builds a new set on every read, so it is recomputed for each
        // element tested here. An item listed in both configurations lands in both sets and is
        // judged both by its notes and by its Status.
        var tickedVerifications = complianceReferences.Where(x => VerificationTickFields.Contains(x.ItemName) && x.IsRequired(formData)).ToHashSet();

        // Called with console output off. An empty box set contributes Approved.
        var notesStatus = GetHighestReferenceNotesStatus(referenceBoxes);
        // This call resolves to the IComplianceVerification overload through interface covariance,
        // with showConsole left false.
        var verificationTickStatus = GetHighestVerificationStatus(tickedVerifications);

        // Example: ticks Verified and notes Approved give Verified; ticks Approved and notes
        // Pending give Pending. When nothing is required, both parts are Approved and so is the
        // result.
        return new[] { verificationTickStatus, notesStatus }.GetHighestVerificationStatus();
    }

    /// <summary>
    /// Keeps boxes whose resolved note status is below the target in the enum's underlying order. A
    /// box with no status note is compared as the enum's default value. The result depends on how
    /// the VerificationStatus members are numbered; Rejected (numbered above Approved) is kept as open.
    /// </summary>
    public static IEnumerable<ComplianceReferenceBoxModel> FilterInvalidStatusReferenceBoxes(
        this IEnumerable<ComplianceReferenceBoxModel> referenceBoxes,
        VerificationStatus status)
    {
        // Ranks, not raw note statuses, are compared, so a box with no status-bearing note or a
        // Rejected latest note is compared as Pending. The greater-than test uses the enum's
        // underlying numbers.
        return referenceBoxes.Where(x => status > GetReferenceNotesRank(x));
    }

    /// <summary>
    /// Keeps ticks whose own Status is numerically below the target. Unlike the reductions, which
    /// use the Pending, Verified, Approved priority, this relies on the declared order of the
    /// VerificationStatus members.
    /// </summary>
    public static IEnumerable<ComplianceReferenceBoxModel> FilterInvalidStatusVerificationTicks(
        this IEnumerable<ComplianceReferenceBoxModel> verificationTicks,
        VerificationStatus status)
    {
        // Relational operators on enums compare underlying values, so reordering or renumbering
        // VerificationStatus changes which ticks are reported.
        return verificationTicks.Where(x => status > x.Status);
    }

    /// <summary>
    /// Builds readable text naming the required items that have not reached the target status. It
    /// uses the same split and IsRequired filter as GetComplianceReferencesStatus, then filters
    /// ticks by Status and boxes by note rank. Returns an empty string when nothing falls short.
    /// </summary>
    public static string GetComplianceReferenceWithInvalidStatus(this HashSet<ComplianceReferenceBoxModel> complianceReferences,
                                                                 AppFormDataModel formData,
                                                                 VerificationStatus status)
    {
        // Same selection as the overall status, so the message and the status always consider the
        // same items for a given form.
        var referenceBoxes = complianceReferences.Where(x => x.ItemName.IsReferenceBox() && x.IsRequired(formData)).ToHashSet();
        // VerificationTickFields is rebuilt for each element here as well.
        var tickedVerifications = complianceReferences.Where(x => VerificationTickFields.Contains(x.ItemName) && x.IsRequired(formData)).ToHashSet();

        // Materialised with ToList so GenerateErrorMessage can test, take and count the items
        // without re-running the filters.
        var invalidNotes = referenceBoxes.FilterInvalidStatusReferenceBoxes(status).ToList();
        // The tick filter reads each tick's Status directly; it involves no notes.
        var invalidVerifications = tickedVerifications.FilterInvalidStatusVerificationTicks(status).ToList();

        // The tick message comes first and the note message is appended directly, with no
        // separator between them. Either part is empty when its list is empty, so a single message
        // then stands alone.
        return GenerateErrorMessage(status, invalidVerifications, "verification ticks") +
               GenerateErrorMessage(status, invalidNotes, "reference box notes");
    }

    /// <summary>
    /// Formats one sentence naming at most ten items. The status is written by its enum member name
    /// through interpolation, and each item by ComplianceItem's ToString.
    /// </summary>
    private static string GenerateErrorMessage(
        VerificationStatus status,
        IEnumerable<ComplianceReferenceBoxModel> items,
        string label)
    {
        // Empty input yields empty text, so the caller's concatenation simply drops this part.
        if (!items.Any()) return string.Empty;

        // The first ten items are named in source order.
        var itemNames = items.Take(10).Select(x => x.ItemName).ToList();
        // The marker appears only for more than ten items: with exactly 10, all names are shown
        // with no marker; with 12, ten names are shown and the marker is added. The sequence is
        // enumerated again by Count, which the callers' lists make cheap.
        bool isLimited = items.Count() > 10;

        // Example: status Approved with 12 invalid ticks gives "The following verification ticks
        // have not been Approved (limited to 10): " followed by ten comma-separated item names.
        return $"The following {label} have not been {status}{(isLimited ? " (limited to 10)" : "")}: {string.Join(", ", itemNames)}";
    }


    /// <summary>
    /// Applies the item rules to a concrete tick. Its LinkedEntityId is passed so that entity-bound
    /// items are checked against the specific asset, debt or residence they belong to.
    /// </summary>
    public static bool IsRequired(this IComplianceVerification verificationTick, AppFormDataModel formData)
    {
        // For items not tied to an entity, the id is ignored by the rule.
        return verificationTick.ItemName.IsRequired(verificationTick.LinkedEntityId, formData);
    }

    /// <summary>
    /// Decides whether a checklist item applies to this form. Section items need that section's
    /// flag or answer, and entity items need the entity with id to exist in its collection, often
    /// with a matching sub-answer. Detail items are generally gated like their header, for example
    /// MedicalWhenOccured and MedicalCircumstances both need IsMedicalCircumstances. Pairs such as
    /// PreviousResidence and PreviousAddressLine1 use == false and == true, so they are mutually
    /// exclusive; if the property is nullable, null satisfies neither.
    /// </summary>
    public static bool IsRequired(this ComplianceItem itemName, Guid? id, AppFormDataModel formData)
    {
        // The discard arm makes every unlisted item required. Arms returning false make an item
        // never required, which removes it from status reductions and error lists. Lookups use ?.,
        // so a null collection or an absent id gives false. In `x is A or B && y`, the pattern
        // combinators bind tighter than &&. AssetType example: with two HouseholdEffects assets,
        // the first one's tick is not required and the second one's is.
        return itemName switch
        {
            ComplianceItem.LicenceState => formData.IdVerificationType == RapidIdVerificationType.DriversLicence,
            ComplianceItem.LicenceNumber => formData.IdVerificationType == RapidIdVerificationType.DriversLicence &&
                                            formData.DriversLicenceState != default,
            ComplianceItem.LicenceCardNumber => formData.IdVerificationType == RapidIdVerificationType.DriversLicence &&
                                                formData.DriversLicenceState != default,
            ComplianceItem.TravelExpiry => formData.IdVerificationType == RapidIdVerificationType.Passport,
            ComplianceItem.PartnerGrossIncome => formData.MaritalStatus is MaritalStatus.Defacto or MaritalStatus.Married,
            ComplianceItem.PreviousResidence => formData.IsPreviousAddress == false,
            ComplianceItem.PreviousAddressLine1 => formData.IsPreviousAddress == true,
            ComplianceItem.PreviousAddressLine2 => formData.IsPreviousAddress == true,
            ComplianceItem.OwnProperty => formData.IsPreviousAddress == true,
            ComplianceItem.SellProperty => formData is { IsPreviousAddress: true, OwnedPreviousProperty: true },
            ComplianceItem.EmployedAs => formData.EmploymentStatus is EmploymentStatus.FullTime or EmploymentStatus.Casual or EmploymentStatus.PartTime,
            ComplianceItem.TakeHomePay => formData.EmploymentStatus is EmploymentStatus.FullTime or EmploymentStatus.Casual or EmploymentStatus.PartTime,
            ComplianceItem.HoursWorked =>  formData.EmploymentStatus is EmploymentStatus.FullTime or EmploymentStatus.Casual or EmploymentStatus.PartTime,
            ComplianceItem.BusinessName => formData is { EmploymentStatus: EmploymentStatus.SelfEmployed, IsSoleTrader: true } or { EmploymentStatus: EmploymentStatus.SelfEmployed, IsPartnership: true },
            ComplianceItem.ABN => formData is { EmploymentStatus: EmploymentStatus.SelfEmployed, IsSoleTrader: true } or { EmploymentStatus: EmploymentStatus.SelfEmployed, IsPartnership: true },
            ComplianceItem.StartedOperating => formData is { EmploymentStatus: EmploymentStatus.SelfEmployed, IsSoleTrader: true } or { EmploymentStatus: EmploymentStatus.SelfEmployed, IsPartnership: true },
            ComplianceItem.ACN => formData is { EmploymentStatus: EmploymentStatus.SelfEmployed, IsCompanyDirector: true },
            ComplianceItem.TradingName => formData is { EmploymentStatus: EmploymentStatus.SelfEmployed, IsCompanyDirector: true },
            ComplianceItem.TrustName => formData is { EmploymentStatus: EmploymentStatus.SelfEmployed, IsTrust: true },
            ComplianceItem.TrusteeNames => formData is { EmploymentStatus: EmploymentStatus.SelfEmployed, IsTrust: true },
            ComplianceItem.TrustAddressLine1 => formData is { EmploymentStatus: EmploymentStatus.SelfEmployed, IsTrust: true },
            ComplianceItem.TrustAddressLine2 => formData is { EmploymentStatus: EmploymentStatus.SelfEmployed, IsTrust: true },
            ComplianceItem.TransferredAssets => formData is { EmploymentStatus: EmploymentStatus.SelfEmployed, IsTrust: true },
            ComplianceItem.Distribution => formData is { EmploymentStatus: EmploymentStatus.SelfEmployed, IsTrust: true, IsTransferredAssets: true },
            ComplianceItem.ReceiveDistribution => formData is { EmploymentStatus: EmploymentStatus.SelfEmployed, IsTrust: true, IsTransferredAssets: true, IsTrustMadeIncome: true },
            ComplianceItem.YearFinalised => formData.IsBankruptDebtagreement == true,
            ComplianceItem.LivingCostsReasons => formData.IsLivingCostsIncreased,
            ComplianceItem.LivingCostsOtherReasons => formData.IsLivingCostsIncreased && formData.LivingCostsIncreased.IsOtherReason,
            ComplianceItem.LivingCostsWhichCosts => formData.IsLivingCostsIncreased,
            ComplianceItem.LivingCostsOtherCosts => formData.IsLivingCostsIncreased && formData.LivingCostsIncreased.IsOtherCosts,
            ComplianceItem.LivingCostsEssentialServices => formData.IsLivingCostsIncreased,
            ComplianceItem.LivingCostsBeforeIncrease => formData.IsLivingCostsIncreased,
            ComplianceItem.LostEmploymentWhenOccured => formData.IsLostEmployment,
            ComplianceItem.LostEmploymentGainedNewEmployment => formData.IsLostEmployment,
            ComplianceItem.LostEmploymentDateNewEmployment => formData.IsLostEmployment && formData.LostEmployment.IsSinceGainedNewJob == true,
            ComplianceItem.LostEmploymentReasonLostEmployment => formData.IsLostEmployment && formData.LostEmployment.IsSinceGainedNewJob == false,
            ComplianceItem.LostEmploymentOtherReason => formData.IsLostEmployment && formData.LostEmployment.IsSinceGainedNewJob == false && formData.LostEmployment.IsOtherReason,
            ComplianceItem.ReducedIncomeCause => formData.IsIncomeReduction,
            ComplianceItem.ReducedIncomeOtherCause => formData.IsIncomeReduction && formData.IncomeReduction.IsOtherCause,
            ComplianceItem.ReducedIncomeWhenOccured => formData.IsIncomeReduction && formData.IncomeReduction.IsHoursReduced,
            ComplianceItem.ReducedIncomeExpectHoursReturn => formData.IsIncomeReduction && formData.IncomeReduction.IsHoursReduced,
            ComplianceItem.ReducedIncomeDateHoursReturn => formData.IsIncomeReduction && formData.IncomeReduction.IsHoursReduced && formData.IncomeReduction.IsExpectOvertimeHoursToReturn == true,
            ComplianceItem.ReducedIncomeReason => formData.IsIncomeReduction && formData.IncomeReduction.IsHoursReduced && formData.IncomeReduction.IsExpectOvertimeHoursToReturn == false,
            ComplianceItem.ReducedIncomeOtherReason => formData.IsIncomeReduction && formData.IncomeReduction.IsHoursReduced && formData.IncomeReduction.IsExpectOvertimeHoursToReturn == false && formData.IncomeReduction.IsOtherReason,
            ComplianceItem.Lost2ndEmploymentWhenOccured => formData.IsLostSecondJob,
            ComplianceItem.Lost2ndEmploymentReason => formData.IsLostSecondJob,
            ComplianceItem.Lost2ndEmploymentOtherReason => formData.IsLostSecondJob && formData.LostSecondJob.IsOtherReason,
            ComplianceItem.Lost2ndEmploymentLooking => formData.IsLostSecondJob,
            ComplianceItem.PartnerLostEmploymentWhenOccured => formData.IsPartnerLostEmployment,
            ComplianceItem.PartnerLostEmploymentNewEmployment => formData.IsPartnerLostEmployment,
            ComplianceItem.PartnerLostEmploymentDateStartNewJob => formData.IsPartnerLostEmployment && formData.PartnerLostEmployment.IsSinceGainedNewJob == true,
            ComplianceItem.PartnerLostEmploymentReason => formData.IsPartnerLostEmployment && formData.PartnerLostEmployment.IsSinceGainedNewJob == false,
            ComplianceItem.PartnerLostEmploymentOtherReason => formData.IsPartnerLostEmployment && formData.PartnerLostEmployment.IsSinceGainedNewJob == false && formData.PartnerLostEmployment.IsOtherReason,
            ComplianceItem.OvercommitmentReasons => formData.IsOverCommitment,
            ComplianceItem.OvercommitmentOtherReason => formData.IsOverCommitment && formData.Overcommitment.IsOtherReason,
            ComplianceItem.BudgetingComplications => formData.IsOverCommitment && formData.Overcommitment.IsBudgetingComplications,
            ComplianceItem.UnexpectedExpenseWhenOccured => formData.IsUnexpectedExpenses,
            ComplianceItem.UnexpectedExpenseTypeOfExpense => formData.IsUnexpectedExpenses,
            ComplianceItem.UnexpectedExpenseReasons => formData.IsUnexpectedExpenses,
            ComplianceItem.UnexpectedExpenseOtherReason => formData.IsUnexpectedExpenses && formData.UnexpectedExpenses.IsOtherReason,
            ComplianceItem.MedicalWhatCircumstances => formData.IsMedicalCircumstances,
            ComplianceItem.MedicalWhoHealthIssue => formData.IsMedicalCircumstances,
            ComplianceItem.MedicalWhenOccured => formData.IsMedicalCircumstances,
            ComplianceItem.MedicalReasons => formData.IsMedicalCircumstances,
            ComplianceItem.MedicalOtherReason => formData.IsMedicalCircumstances && formData.MedicalCircumstances.IsOtherReason,
            ComplianceItem.MedicalTypeOfExpense => formData.IsMedicalCircumstances && formData.MedicalCircumstances.IsIncreasedMedicalExpenses,
            ComplianceItem.MedicalOtherExpenses => formData.IsMedicalCircumstances && formData.MedicalCircumstances.IsIncreasedMedicalExpenses && formData.MedicalCircumstances.IsOtherExpenses,
            ComplianceItem.MedicalDateStarted => formData.IsMedicalCircumstances && formData.MedicalCircumstances.IsIncreasedMedicalExpenses,
            ComplianceItem.MedicalCertificate => formData.IsMedicalCircumstances,
            ComplianceItem.MedicalCertificateDate => formData.IsMedicalCircumstances &&
                                                     formData.MedicalCircumstances.IsMedicalCertificate == IsMedicalCertificate.Yes,
            ComplianceItem.BirthWhenOccured => formData.IsBirthOfChild,
            ComplianceItem.BirthReasons => formData.IsBirthOfChild,
            ComplianceItem.BirthOtherReason => formData.IsBirthOfChild && formData.BirthOfChild.IsOtherReason,
            ComplianceItem.LossFamilyRelationship => formData.IsLostFamilyMember,
            ComplianceItem.LossFamilyOtherRelationship => formData.IsLostFamilyMember &&
                                                          formData.LostFamilyMember.IsRelative == IsRelative.Other,
            ComplianceItem.LossFamilyWhenOccured => formData.IsLostFamilyMember,
            ComplianceItem.LossFamilyReasons => formData.IsLostFamilyMember,
            ComplianceItem.LossFamilyOtherReason => formData.IsLostFamilyMember && formData.LostFamilyMember.IsOtherReason,
            ComplianceItem.LossFamilyAdditionalResponsibilties => formData.IsLostFamilyMember,
            ComplianceItem.LossFamilyOngoingLegalDisputes => formData.IsLostFamilyMember,
            ComplianceItem.RelationshipBreakdownWhenOccured => formData.IsRelationshipBreakdown,
            ComplianceItem.RelationshipBreakdownPayingSupport => formData.IsRelationshipBreakdown,
            ComplianceItem.RelationshipBreakdownAdditionalDebts => formData.IsRelationshipBreakdown,
            ComplianceItem.RelationshipBreakdownAdditionalDebtAmount => formData.IsRelationshipBreakdown && formData.RelationshipBreakdown.IsAdditionalDebt == true,
            ComplianceItem.RelationshipBreakdownHigherLivingCosts => formData.IsRelationshipBreakdown,
            ComplianceItem.RelationshipBreakdownAffectEmployment => formData.IsRelationshipBreakdown,
            ComplianceItem.RelationshipBreakdownAffectEmploymentReasons => formData.IsRelationshipBreakdown && formData.RelationshipBreakdown.IsAffectEmployment == true,
            ComplianceItem.RelationshipBreakdownAdditionalResponsibilties => formData.IsRelationshipBreakdown,
            ComplianceItem.RelationshipBreakdownOngoingLegalDisputes => formData.IsRelationshipBreakdown,
            ComplianceItem.BusinessStructure => formData.IsBusinessChallenges,
            ComplianceItem.BusinessChallengeDetails => formData.IsBusinessChallenges,
            ComplianceItem.BusinessOperating => formData.IsBusinessChallenges,
            ComplianceItem.BusinessReasons => formData.IsBusinessChallenges,
            ComplianceItem.BusinessOtherReason => formData.IsBusinessChallenges && formData.BusinessChallenges.IsOtherReason,
            ComplianceItem.DisasterWhenOccured => formData.IsNaturalDisaster,
            ComplianceItem.DisasterWhatOccured => formData.IsNaturalDisaster,
            ComplianceItem.DisasterImpact => formData.IsNaturalDisaster,
            ComplianceItem.DisasterAbilityToPay => formData.IsNaturalDisaster,
            ComplianceItem.DisasterOtherReason => formData.IsNaturalDisaster && formData.NaturalDisaster.IsOtherReason,
            ComplianceItem.AddictionsWhatAddictions => formData.IsAddiction,
            ComplianceItem.AddictionsAdditionalInformation => formData.IsAddiction,
            ComplianceItem.AddictionsStillStruggling => formData.IsAddiction,
            ComplianceItem.AddictionsSoughtHelp => formData.IsAddiction,
            ComplianceItem.AddictionsWhenReceiveHelp => formData.IsAddiction && formData.Addiction.IsSoughtHelp == true,
            ComplianceItem.AddictionsRequireSupport => formData.IsAddiction && formData.Addiction.IsSoughtHelp == false,
            ComplianceItem.AddictionsReasons => formData.IsAddiction,
            ComplianceItem.AddictionsOtherReason => formData.IsAddiction && formData.Addiction.IsOtherReason,
            ComplianceItem.IncarcerationWhenOccured => formData.IsIncarceration,
            ComplianceItem.IncarcerationEnded => formData.IsIncarceration,
            ComplianceItem.IncarcerationWhenEnded => formData.IsIncarceration && formData.Incarceration.IsOver == true,
            ComplianceItem.IncarcerationWhenReleased => formData.IsIncarceration && formData.Incarceration.IsOver == false,
            ComplianceItem.IncarcerationReasons => formData.IsIncarceration,
            ComplianceItem.IncarcerationOtherReason => formData.IsIncarceration && formData.Incarceration.IsOtherReason,
            ComplianceItem.CurrentPropertyValue => formData.Residency is Residency.Buying or Residency.Own &&
                                                   formData.CurrentResidenceId == id,
            ComplianceItem.CurrentSecured => formData.Residency is Residency.Buying or Residency.Own &&
                                             formData.CurrentResidenceId == id,
            ComplianceItem.PreviousPropertyValue => formData.IsPreviousAddress == true && formData.PreviousResidenceId == id,
            ComplianceItem.PreviousSecured => formData is { IsPreviousAddress: true, OwnedPreviousProperty: true, SoldPreviousProperty: false } &&
                                              formData.PreviousResidenceId == id,
            ComplianceItem.AssetType => formData.AssetsOwned?.FirstOrDefault(x => x.Id == id) is not null && formData.AssetsOwned?.FirstOrDefault(x => x.AssetType == AssetType.HouseholdEffects)?.Id != id,
            ComplianceItem.AssetSecured => formData.AssetsOwned?.FirstOrDefault(x => x.Id == id) is { } asset && asset.AssetType
                                                    is not (AssetType.HouseholdEffects or AssetType.BankAccounts),
            ComplianceItem.AssetPropertyAddressLine1 => formData.AssetsOwned?.FirstOrDefault(x => x.Id == id) is { AssetType: AssetType.Property },
            ComplianceItem.AssetPropertyAddressLine2 => formData.AssetsOwned?.FirstOrDefault(x => x.Id == id) is { AssetType: AssetType.Property },
            ComplianceItem.AssetPropertyStillOwn => formData.AssetsOwned?.FirstOrDefault(x => x.Id == id) is { AssetType: AssetType.Property },
            ComplianceItem.AssetPropertyValue => formData.AssetsOwned?.FirstOrDefault(x => x.Id == id) is { AssetType: AssetType.Property, IsStillOwn: true },
            ComplianceItem.AssetPropertyForSale => formData.AssetsOwned?.FirstOrDefault(x => x.Id == id) is { AssetType: AssetType.Property, IsStillOwn: true },
            ComplianceItem.AssetPropertyDateSold => formData.AssetsOwned?.FirstOrDefault(x => x.Id == id) is { AssetType: AssetType.Property, IsStillOwn: false },
            ComplianceItem.AssetName => formData.AssetsOwned?.FirstOrDefault(x => x.Id == id) is { AssetType: AssetType.Shares},
            ComplianceItem.AssetDescription => formData.AssetsOwned?.FirstOrDefault(x => x.Id == id) is { AssetType: AssetType.BusinessAssets or AssetType.HouseholdEffects or AssetType.BankAccounts},
            ComplianceItem.AssetValue => formData.AssetsOwned?.FirstOrDefault(x => x.Id == id) is { AssetType: not AssetType.MotorVehicle},
            ComplianceItem.AssetJoint => formData.AssetsOwned?.FirstOrDefault(x => x.Id == id) is { AssetType: not AssetType.Property},
            ComplianceItem.AssetPercentOwned => formData.AssetsOwned?.FirstOrDefault(x => x.Id == id) is { AssetType: not AssetType.Property } and {IsJointOwned: true},
            ComplianceItem.AssetResaleValue => formData.AssetsOwned?.FirstOrDefault(x => x.Id == id) is { AssetType: AssetType.MotorVehicle},
            ComplianceItem.AssetVehicleDetails => formData.AssetsOwned?.FirstOrDefault(x => x.Id == id) is { AssetType: AssetType.MotorVehicle},
            ComplianceItem.AssetVehicleTransmission => formData.AssetsOwned?.FirstOrDefault(x => x.Id == id) is { AssetType: AssetType.MotorVehicle},
            ComplianceItem.SecuredAccountNumber => formData.SecuredDebts?.FirstOrDefault(x => x.Id == id) is not null,
            ComplianceItem.SecuredCreditorName => formData.SecuredDebts?.FirstOrDefault(x => x.Id == id) is not null,
            ComplianceItem.SecuredCreditorType => false,
            ComplianceItem.SecuredAmountOwing => formData.SecuredDebts?.FirstOrDefault(x => x.Id == id) is not null,
            ComplianceItem.SecuredMinimumRepayment => formData.SecuredDebts?.FirstOrDefault(x => x.Id == id) is not null,
            ComplianceItem.SecuredJointDebt => formData.SecuredDebts?.FirstOrDefault(x => x.Id == id) is not null,
            ComplianceItem.SecuredRequestHardship => formData.SecuredDebts?.FirstOrDefault(x => x.Id == id) is not null,
            ComplianceItem.SecuredDebtStatus => formData.SecuredDebts?.FirstOrDefault(x => x.Id == id) is not null,
            ComplianceItem.SecuredDebtNature => formData.SecuredDebts?.FirstOrDefault(x => x.Id == id) is not null,
            ComplianceItem.SecuredRelatedCreditor => formData.SecuredDebts?.FirstOrDefault(x => x.Id == id) is not null,
            ComplianceItem.SecuredCreditorRelationship => formData.SecuredDebts?.FirstOrDefault(x => x.Id == id) is { IsRelatedCreditor: true },
            ComplianceItem.SecuredDebtAmount => formData.SecuredDebts?.FirstOrDefault(x => x.Id == id) is { IsRelatedCreditor: true },
            ComplianceItem.SecuredPurchaseDebt => formData.SecuredDebts?.FirstOrDefault(x => x.Id == id) is { IsRelatedCreditor: true },
            ComplianceItem.SecuredAmountPaid => formData.SecuredDebts?.FirstOrDefault(x => x.Id == id) is { IsRelatedCreditor: true, IsPurchasedDebt: true },
            ComplianceItem.SecuredArrears => false,
            ComplianceItem.SecuredIsSecurityGuarantor => false,
            ComplianceItem.SecuredGuarantor => false,
            ComplianceItem.SecuredSecurity => false,
            ComplianceItem.UnsecuredDebtType => formData.UnsecuredDebts?.FirstOrDefault(x => x.Id == id) is not null,
            ComplianceItem.UnsecuredCreditorName => formData.UnsecuredDebts?.FirstOrDefault(x => x.Id == id) is { NatureOfDebt: not NatureOfDebt.TaxDebt },
            ComplianceItem.UnsecuredRelatedCreditor => formData.UnsecuredDebts?.FirstOrDefault(x => x.Id == id) is not null,
            ComplianceItem.UnsecuredCreditorRelationship => formData.UnsecuredDebts?.FirstOrDefault(x => x.Id == id) is { IsRelatedCreditor: true },
            ComplianceItem.UnsecuredPurchaseDebt => formData.UnsecuredDebts?.FirstOrDefault(x => x.Id == id) is { IsRelatedCreditor: true },
            ComplianceItem.UnsecuredDebtAmount => formData.UnsecuredDebts?.FirstOrDefault(x => x.Id == id) is { IsRelatedCreditor: true },
            ComplianceItem.UnsecuredAmountPaid => formData.UnsecuredDebts?.FirstOrDefault(x => x.Id == id) is { IsRelatedCreditor: true, IsPurchasedDebt: true },
            ComplianceItem.UnsecuredAccountNumber => formData.UnsecuredDebts?.FirstOrDefault(x => x.Id == id) is not null,
            ComplianceItem.UnsecuredAmountOwing => formData.UnsecuredDebts?.FirstOrDefault(x => x.Id == id) is not null,
            ComplianceItem.UnsecuredMinimumRepayment => formData.UnsecuredDebts?.FirstOrDefault(x => x.Id == id) is not null,
            ComplianceItem.UnsecuredJoint => formData.UnsecuredDebts?.FirstOrDefault(x => x.Id == id) is { NatureOfDebt:
                                                                                                            NatureOfDebt.PersonalLoan or
                                                                                                            NatureOfDebt.OverdrawnAccount or
                                                                                                            NatureOfDebt.Other or
                                                                                                            NatureOfDebt.BillofSale},
            ComplianceItem.UnsecuredOpenDate => formData.UnsecuredDebts?.FirstOrDefault(x => x.Id == id) is not null,
            ComplianceItem.UnsecuredRequestedHardship => formData.UnsecuredDebts?.FirstOrDefault(x => x.Id == id) is not null,
            ComplianceItem.UnsecuredDebtStatus => formData.UnsecuredDebts?.FirstOrDefault(x => x.Id == id) is not null,
            ComplianceItem.UnsecuredContingentDebt => formData.UnsecuredDebts?.FirstOrDefault(x => x.Id == id) is not null,
            ComplianceItem.UnsecuredExcludeThreshold => formData.UnsecuredDebts?.FirstOrDefault(x => x.Id == id) is { IsContingentDebt: true },
            ComplianceItem.UnsecuredArrears => false,
            ComplianceItem.UnsecuredIsSecurityGuarantor => false,
            ComplianceItem.UnsecuredGuarantor => false,
            ComplianceItem.UnsecuredSecurity => false,
            ComplianceItem.ChildOrSpouseMaintenance => formData.NoOfDependants > 0,
            ComplianceItem.SoleTrader => formData is { EmploymentStatus: EmploymentStatus.SelfEmployed, IsSoleTrader: true },
            ComplianceItem.IncomeTrust => false,
            ComplianceItem.PartnerWagesJob1 => formData.MaritalStatus is MaritalStatus.Defacto or MaritalStatus.Married,
            ComplianceItem.PartnerWagesJob2 => formData.MaritalStatus is MaritalStatus.Defacto or MaritalStatus.Married,
            ComplianceItem.PartnerSoleTrader => formData is
                                                {
                                                    // The pattern tests the form's own EmploymentStatus
                                                    // and IsSoleTrader, the same fields SoleTrader
                                                    // checks, together with the marital status. All
                                                    // three must match for the item to be required.
                                                    MaritalStatus: MaritalStatus.Defacto or MaritalStatus.Married,
                                                    EmploymentStatus: EmploymentStatus.SelfEmployed,
                                                    IsSoleTrader: true
                                                },
            ComplianceItem.PartnerNonTaxableCentrelink => formData.MaritalStatus is MaritalStatus.Defacto or MaritalStatus.Married,
            ComplianceItem.PartnerTaxableCentrelink => formData.MaritalStatus is MaritalStatus.Defacto or MaritalStatus.Married,
            ComplianceItem.PartnerNonTaxableBenefits => formData.MaritalStatus is MaritalStatus.Defacto or MaritalStatus.Married,
            ComplianceItem.PartnerChildOrSpouseMaintenance => formData.MaritalStatus is
                                                              MaritalStatus.Defacto or MaritalStatus.Married &&
                                                              formData.NoOfDependants > 0,
            ComplianceItem.PartnerNetRental => formData.MaritalStatus is MaritalStatus.Defacto or MaritalStatus.Married,
            ComplianceItem.PartnerOtherTaxable => formData.MaritalStatus is MaritalStatus.Defacto or MaritalStatus.Married,
            ComplianceItem.PartnerSupportOther => formData.MaritalStatus is MaritalStatus.Defacto or MaritalStatus.Married,
            ComplianceItem.PartnerPaymentsFromDependantsTowardSecuredDebts => formData.MaritalStatus is MaritalStatus.Defacto or MaritalStatus.Married,
            ComplianceItem.PartnerIncomeTrust => false,
            ComplianceItem.HouseholdExpenditure => formData.IsCouple,
            ComplianceItem.Rates => formData.Residency is Residency.Buying or Residency.Own,
            ComplianceItem.Rent => formData.Residency is Residency.Renting,
            ComplianceItem.Board => formData.Residency is Residency.FreeAccommodation,
            ComplianceItem.ChildCare => formData.NoOfDependants > 0,
            ComplianceItem.ChildExpenses => formData.NoOfDependants > 0,
            ComplianceItem.SchoolFees => formData.NoOfDependants > 0,
            ComplianceItem.OtherExpenses => false,
            ComplianceItem.SurplusDA => formData.DefaultSolution is ReviveSuggestion.DebtAgreement,
            ComplianceItem.PaymentDA => formData.DefaultSolution is ReviveSuggestion.DebtAgreement,
            ComplianceItem.NumberOfPaymentsDA => formData.DefaultSolution is ReviveSuggestion.DebtAgreement,
            ComplianceItem.TotalPaymentsMadeDA => formData.DefaultSolution is ReviveSuggestion.DebtAgreement,
            ComplianceItem.DividendDA => formData.DefaultSolution is ReviveSuggestion.DebtAgreement,
            ComplianceItem.RealisationChargeDA => formData.DefaultSolution is ReviveSuggestion.DebtAgreement,
            ComplianceItem.AdminFeeDA => formData.DefaultSolution is ReviveSuggestion.DebtAgreement,
            ComplianceItem.IncomeThresholdDA => formData.DefaultSolution is ReviveSuggestion.DebtAgreement,
            ComplianceItem.AssetThresholdDA => formData.DefaultSolution is ReviveSuggestion.DebtAgreement,
            ComplianceItem.DebtThresholdDA => formData.DefaultSolution is ReviveSuggestion.DebtAgreement,
            ComplianceItem.IncomeRatioDA => formData.DefaultSolution is ReviveSuggestion.DebtAgreement,
            ComplianceItem.SurplusRatioDA => formData.DefaultSolution is ReviveSuggestion.DebtAgreement,
            ComplianceItem.UnsecuredDebtRatioDA => formData.DefaultSolution is ReviveSuggestion.DebtAgreement,
            ComplianceItem.SurplusIA => formData.DefaultSolution is ReviveSuggestion.InformalAgreement,
            ComplianceItem.PaymentIA => formData.DefaultSolution is ReviveSuggestion.InformalAgreement,
            ComplianceItem.NumberOfPaymentsIA => formData.DefaultSolution is ReviveSuggestion.InformalAgreement,
            ComplianceItem.TotalPaymentsMadeIA => formData.DefaultSolution is ReviveSuggestion.InformalAgreement,
            ComplianceItem.DividendIA => formData.DefaultSolution is ReviveSuggestion.InformalAgreement,
            ComplianceItem.AdminFeeIA => formData.DefaultSolution is ReviveSuggestion.InformalAgreement,
            ComplianceItem.IncomeRatioIA => formData.DefaultSolution is ReviveSuggestion.InformalAgreement,
            ComplianceItem.SurplusRatioIA => formData.DefaultSolution is ReviveSuggestion.InformalAgreement,
            ComplianceItem.UnsecuredDebtRatioIA => formData.DefaultSolution is ReviveSuggestion.InformalAgreement,
            ComplianceItem.BusinessDetails => formData.IsSoleTrader || formData.IsPartnership,
            ComplianceItem.CompanyDetails => formData.IsCompanyDirector,
            ComplianceItem.TrustDetails => formData.IsTrust,
            ComplianceItem.LivingCosts => formData.IsLivingCostsIncreased,
            ComplianceItem.LossOfEmployment => formData.IsLostEmployment,
            ComplianceItem.ReductionOfIncome => formData.IsIncomeReduction,
            ComplianceItem.LossSecondJob => formData.IsLostSecondJob,
            ComplianceItem.PartnerLossEmployment => formData.IsPartnerLostEmployment,
            ComplianceItem.OvercommitmentOnCredit => formData.IsOverCommitment,
            ComplianceItem.UnexpectedExpenses => formData.IsUnexpectedExpenses,
            ComplianceItem.MedicalCircumstances => formData.IsMedicalCircumstances,
            ComplianceItem.BirthOfChild => formData.IsBirthOfChild,
            ComplianceItem.LossOfFamilyMember => formData.IsLostFamilyMember,
            ComplianceItem.RelationshipBreakdown => formData.IsRelationshipBreakdown,
            ComplianceItem.NaturalDisaster => formData.IsNaturalDisaster,
            ComplianceItem.BusinessChallenges => formData.IsBusinessChallenges,
            ComplianceItem.Addiction => formData.IsAddiction,
            ComplianceItem.Incarceration => formData.IsIncarceration,
            ComplianceItem.UnsecuredDebt => formData.UnsecuredDebts?.FirstOrDefault(x => x.Id == id) is not null,
            ComplianceItem.SecuredDebt => formData.SecuredDebts?.FirstOrDefault(x => x.Id == id) is not null,
            ComplianceItem.Asset => formData.AssetsOwned?.FirstOrDefault(x => x.Id == id) is not null ||
                                    formData.CurrentResidenceId == id ||
                                    formData.PreviousResidenceId == id,
            _ => true
        };
    }

    /// <summary>
    /// True when the item is listed in ReferenceBoxFields. This decides which items are judged by
    /// their notes rather than by a tick Status.
    /// </summary>
    public static bool IsReferenceBox(this ComplianceItem itemName)
    {
        // Membership is tested against the static configuration, so adding an item there changes
        // both the status rollup and the error messages.
        return ReferenceBoxConfigurations.ReferenceBoxFields.Contains(itemName);
    }
    
    /// <summary>
    /// Union of every field covered by some verification tick header, built by expanding each
    /// header's dependencies. As an expression-bodied property, each read re-runs the expansion and
    /// returns a new set, so callers testing membership per element rebuild it each time.
    /// </summary>
    public static HashSet<ComplianceItem> VerificationTickFields => VerificationTickConfigurations.VerificationTickHeaders
                                                                                                  .SelectMany(x => x.GetVerificationTickHeaderDependencies())
                                                                                                  .ToHashSet();
    

    /// <summary>
    /// Status of one header for one entity. It gathers the header's dependent items, keeps the
    /// ticks on those items that belong to linkedEntityId and are required, and reduces them. With
    /// no matching tick, the result is Approved.
    /// </summary>
    public static VerificationStatus GetCurrentStatus(this ComplianceItem verificationTick,
                                                      HashSet<ComplianceReferenceBoxModel> verificationTicks,
                                                      AppFormDataModel formData,
                                                      Guid? linkedEntityId)
    {
        // Built once into a set so each tick's membership test is a hash lookup.
        var dependentComplianceItems = verificationTick
                                       .GetVerificationTickHeaderDependencies()
                                       .ToHashSet();

        // LinkedEntityId equality uses nullable semantics, so a null linkedEntityId selects only
        // ticks without a linked entity. A non-null id selects only the ticks of that entity.
        return verificationTicks
               .Where(x => dependentComplianceItems.Contains(x.ItemName)
                           && x.LinkedEntityId == linkedEntityId
                           && x.IsRequired(formData))
               .GetHighestVerificationStatus();
    }
    
    /// <summary>
    /// Status across a whole group of headers, without filtering by entity, so ticks for every
    /// asset or debt under those headers count. Example: if one of three assets has a required
    /// Pending tick, the whole group is Pending.
    /// </summary>
    public static VerificationStatus GetCurrentStatus(this IEnumerable<ComplianceItem> verificationTickGroup,
                                                      HashSet<ComplianceReferenceBoxModel> verificationTicks,
                                                      AppFormDataModel formData)
    {
        // Left lazy, so the SelectMany is re-expanded for every Contains call in the filter below.
        var dependentComplianceItems = verificationTickGroup.SelectMany(x => x.GetVerificationTickHeaderDependencies());

        // Still filtered by IsRequired, so ticks that do not apply to the form cannot hold the
        // group at Pending.
        return verificationTicks
               .Where(x => dependentComplianceItems.Contains(x.ItemName) && x.IsRequired(formData))
               .GetHighestVerificationStatus();
    }
    

    /// <summary>
    /// A tick's section is valid only if every header that depends on it passes its field
    /// validation. A tick with no dependent headers counts as valid.
    /// </summary>
    public static bool IsVerificationTickSectionValid(this ComplianceItem verificationTick, Guid? linkedEntityId, AppFormDataModel formData)
    {
        // Headers are checked in the order the dependency lookup returns them.
        foreach (var headerItemName in verificationTick.GetVerificationTickDependentHeaders())
        {
            // Stops at the first failing header, so later validators are not run.
            if (!headerItemName.IsVerificationTickHeaderFieldsValid(linkedEntityId, formData)) return false;
        }

        // Reached only when no header failed, including when there were none.
        return true;
    }

    /// <summary>
    /// Runs the validator for one header against the form or one of its sub-models, creating a new
    /// validator instance on each call. Income, PartnerIncome, BudgetSummary, the two review-terms
    /// items and any unlisted item have no field rules and return true.
    /// </summary>
    public static bool IsVerificationTickHeaderFieldsValid(this ComplianceItem verificationTickHeader, Guid? linkedEntityId, AppFormDataModel formData)
    {
        // The ! on the sub-models only silences nullable warnings; the value is passed to the
        // validator as it is. PartnerLossEmployment reuses the lost-employment validator on the
        // partner's model. For Asset, SecuredDebt and UnsecuredDebt, a null collection or a
        // missing entity makes the header valid; otherwise the found entity is validated.
        return verificationTickHeader switch
        {
            ComplianceItem.IdVerification => new ComplianceIdVerificationValidator().Validate(formData).IsValid,
            ComplianceItem.LivingArrangements => new LivingArrangementsValidator().Validate(formData).IsValid,
            ComplianceItem.CurrentResidence => new CurrentResidenceValidator().Validate(formData).IsValid,
            ComplianceItem.PreviousResidence => new CompliancePreviousResidenceValidator().Validate(formData).IsValid,
            ComplianceItem.Employment => new ComplianceEmploymentValidator().Validate(formData).IsValid,
            ComplianceItem.BusinessDetails => new BusinessDetailsValidator().Validate(formData).IsValid,
            ComplianceItem.CompanyDetails => new ComplianceCompanyDetailsValidator().Validate(formData).IsValid,
            ComplianceItem.TrustDetails => new TrustDetailsValidator().Validate(formData).IsValid,
            ComplianceItem.Circumstances => new ComplianceYourCircumstancesValidator().Validate(formData).IsValid,
            ComplianceItem.LivingCosts => new LivingCostIncreasedModelValidator().Validate(formData.LivingCostsIncreased!).IsValid,
            ComplianceItem.LossOfEmployment => new LostEmploymentModelValidator().Validate(formData.LostEmployment!).IsValid,
            ComplianceItem.ReductionOfIncome => new ReductionOfIncomeModelValidator().Validate(formData.IncomeReduction!).IsValid,
            ComplianceItem.LossSecondJob => new LossOfSecondJobModelValidator().Validate(formData.LostSecondJob!).IsValid,
            ComplianceItem.PartnerLossEmployment => new LostEmploymentModelValidator().Validate(formData.PartnerLostEmployment!).IsValid,
            ComplianceItem.OvercommitmentOnCredit => new OvercommitmentOnCreditModelValidator().Validate(formData.Overcommitment!).IsValid,
            ComplianceItem.UnexpectedExpenses => new UnexpectedExpensesModelValidator().Validate(formData.UnexpectedExpenses!).IsValid,
            ComplianceItem.MedicalCircumstances => new MedicalCircumstancesModelValidator().Validate(formData.MedicalCircumstances!).IsValid,
            ComplianceItem.BirthOfChild => new AdditionToTheFamilyModelValidator().Validate(formData.BirthOfChild!).IsValid,
            ComplianceItem.LossOfFamilyMember => new LossOfFamilyMemberModelValidator().Validate(formData.LostFamilyMember!).IsValid,
            ComplianceItem.RelationshipBreakdown => new RelationshipBreakdownModelValidator().Validate(formData.RelationshipBreakdown!).IsValid,
            ComplianceItem.BusinessChallenges => new BusinessFailureModelValidator().Validate(formData.BusinessChallenges!).IsValid,
            ComplianceItem.NaturalDisaster => new NaturalDisasterModelValidator().Validate(formData.NaturalDisaster!).IsValid,
            ComplianceItem.Addiction => new AddictionsModelValidator().Validate(formData.Addiction!).IsValid,
            ComplianceItem.Incarceration => new IncarceratedModelValidator().Validate(formData.Incarceration!).IsValid,
            ComplianceItem.Asset => formData.AssetsOwned?.FirstOrDefault(x => x.Id == linkedEntityId) is not { } asset ||
                                    new AssetsModelValidator().Validate(asset).IsValid,
            ComplianceItem.SecuredDebt => formData.SecuredDebts?.FirstOrDefault(x => x.Id == linkedEntityId) is not { } securedDebt ||
                                          new ComplianceSecuredDebtValidator().Validate(securedDebt).IsValid,
            ComplianceItem.UnsecuredDebt => formData.UnsecuredDebts?.FirstOrDefault(x => x.Id == linkedEntityId) is not { } unsecuredDebt ||
                                            new ComplianceUnsecuredDebtsModelValidator().Validate(unsecuredDebt).IsValid,
            ComplianceItem.Income => true,
            ComplianceItem.PartnerIncome => true,
            ComplianceItem.Expenses => new ExpensesValidator().Validate(formData).IsValid,
            ComplianceItem.BudgetSummary => true,
            ComplianceItem.ReviewDATerms => true,
            ComplianceItem.ReviewInformalTerms => true,
            _ => true
        };
    }

    /// <summary>
    /// Heading text for a header. Section headers get fixed titles. Entity headers get a title
    /// built from the entity found by linkedEntityId, with a generic fallback when it is missing.
    /// Unlisted items give an empty string.
    /// </summary>
    public static string GetDescription(this ComplianceItem verificationTick, Guid? linkedEntityId, AppFormDataModel formData)
    {
        // On the entity branches the lookup succeeded, so the collection is known to be non-null
        // when IndexOf is called. IndexOf gives the entity's position for the numbered title
        // helpers, while unsecured debts take the whole form instead of an index. BudgetSummary
        // and the two review items take their text from the content helpers using the form.
        return verificationTick switch
        {
            ComplianceItem.IdVerification => "ID Verification",
            ComplianceItem.LivingArrangements => "Living Arrangements",
            ComplianceItem.CurrentResidence => "Current Residence",
            ComplianceItem.PreviousResidence => "Previous Residence",
            ComplianceItem.Employment => "Employment",
            ComplianceItem.BusinessDetails => "Business Details",
            ComplianceItem.CompanyDetails => "Company Details",
            ComplianceItem.TrustDetails => "Trust Details",
            ComplianceItem.Circumstances => "Your Circumstances",
            ComplianceItem.LivingCosts => "Significant Increase in Living Costs",
            ComplianceItem.LossOfEmployment => "Loss of Employment",
            ComplianceItem.ReductionOfIncome => "Reduction of Income",
            ComplianceItem.LossSecondJob => "Loss of Second Job",
            ComplianceItem.PartnerLossEmployment => "Partner's Loss of Employment",
            ComplianceItem.OvercommitmentOnCredit => "Overcommitment on Credit",
            ComplianceItem.UnexpectedExpenses => "Unexpected Expenses",
            ComplianceItem.MedicalCircumstances => "Medical Circumstances",
            ComplianceItem.BirthOfChild => "Birth of a Child",
            ComplianceItem.LossOfFamilyMember => "Loss of Family Member",
            ComplianceItem.RelationshipBreakdown => "Relationship Breakdown",
            ComplianceItem.BusinessChallenges => "Business Challenges",
            ComplianceItem.NaturalDisaster => "Natural Disaster",
            ComplianceItem.Addiction => "Addiction",
            ComplianceItem.Incarceration => "Incarceration",
            ComplianceItem.Asset => formData.AssetsOwned?.FirstOrDefault(x => x.Id == linkedEntityId) is { } asset
                                                ? AssetsOwnedContent.AssetOwnedTitle(asset, formData.AssetsOwned.IndexOf(asset))
                                                : "Asset",
            ComplianceItem.SecuredDebt => formData.SecuredDebts?.FirstOrDefault(x => x.Id == linkedEntityId) is { } securedDebt
                                                     ? securedDebt.GetDescription(formData.SecuredDebts.IndexOf(securedDebt))
                                                     : "Secured Debt",
            ComplianceItem.UnsecuredDebt => formData.UnsecuredDebts?.FirstOrDefault(x => x.Id == linkedEntityId) is { } unsecuredDebt
                                                    ? unsecuredDebt.UnsecuredDebtDescription(formData)
                                                    : "Unsecured Debt",
            ComplianceItem.Income => "Your Income",
            ComplianceItem.PartnerIncome => "Your Partner's Income",
            ComplianceItem.Expenses => "Your Living Expenses",
            ComplianceItem.BudgetSummary => BudgetSummaryContent.BudgetSummary(formData),
            ComplianceItem.ReviewDATerms => ApplicationFormContent.ReviewDetailsDA(formData),
            ComplianceItem.ReviewInformalTerms => ApplicationFormContent.ReviewDetailsIA(formData),
            _ => string.Empty
        };
    }
}
