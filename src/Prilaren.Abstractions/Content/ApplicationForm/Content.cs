/*
 * Holds the fixed English texts for the application form. Question labels are grouped by form
 * section in the ...Content classes, and answer option texts sit in the ...Description classes.
 * The ProgressAppForm enum numbers the form's sections. Every member is a compile-time constant or
 * an enum member, so there is no state and no call order. The only links between members are equal
 * texts and one constant built from another. Because C# copies const values into every assembly
 * that reads them, a changed text reaches other compiled projects only after they are rebuilt.
 */
namespace Prilaren.Abstractions.Content.ApplicationForm;

/// <summary>
/// Option texts naming a relation, with Yourself offered as a choice beside the family members.
/// </summary>
public static class IsRelativeDescription
{
    public const string Partner = "Partner";
    public const string Parent = "Parent";
    public const string Child = "Child";
    public const string Sibling = "Sibling";
    /// <summary>
    /// The member name has a capital P in GrandParent, but the text is "Grandparent", so a search
    /// by shown text must use the lower-case form.
    /// </summary>
    public const string GrandParent = "Grandparent";
    public const string Other = "Other";
    public const string Yourself = "Yourself";
}

/// <summary>
/// Questions for the living-costs section, where each list question is followed by its own Other
/// free-text prompt.
/// </summary>
public static class LivingCostsIncreasedContent
{
    public const string LivingCostsIncreasedReasons = "Why have your Living Costs increased significantly?";
    /// <summary>
    /// Same text as OtherCostsDetails below and as every OtherReasonDetails in this file, so the
    /// text alone does not say which question it belongs to.
    /// </summary>
    public const string OtherReasonDetails = "Other (please provide additional information)";
    public const string LivingCostsIncreasedOptions = "Which costs of living have significantly increased recently?";
    public const string OtherCostsDetails = "Other (please provide additional information)";
    public const string IsStrugglingFinancially = "Are you going without Food or Essential Services?";
    public const string IsRepaymentsBeforeIncrease = "Were you able to pay your debts before your Living Costs increased significantly?";
}

/// <summary>
/// Column labels for the creditor debt list. Each label has its own text, so editing one label
/// does not change another.
/// </summary>
public static class LoaContent
{
    public const string AmountOwing = "Amount Owing";
    public const string AccountNumber = "Account Number";
    public const string MinimumPayment = "Minimum Payment";
    public const string JointDebt = "Joint Debt";
    public const string Hardship = "Hardship";
    /// <summary>
    /// SecurityGuarantor joins both words in one label while Security and Guarantor also exist on
    /// their own, so the labels cover one combined column as well as two separate ones.
    /// </summary>
    public const string SecurityGuarantor = "Security / Guarantor";
    /// <summary>
    /// Equal in text to UnsecuredStatusOfDebtDescription.Arrears, but it is a separate literal, so
    /// rewording one leaves the other as it is.
    /// </summary>
    public const string Arrears = "Arrears";
    public const string OpenDate = "Open Date";
    public const string Security = "Security";
    /// <summary>
    /// Guarantor has its own text, so it reads apart from the Hardship column.
    /// </summary>
    public const string Guarantor = "Guarantor";
}

/// <summary>
/// Questions on the loss of the applicant's own job. PartnerLostEmploymentContent repeats this set
/// member for member with partner wording, except for the name of the reasons question.
/// </summary>
public static class LostEmploymentContent
{
    public const string DateLoseJob = "When did you lose your Employment?";
    public const string IsSinceGainedNewJob = "Have you since regained New Employment?";
    /// <summary>
    /// The "did/do" wording covers a job already started or one still to start, so the date asked
    /// for may lie after the day of answering.
    /// </summary>
    public const string DateStartNewJob = "When did/do you start your New Employment?";
    public const string LostEmploymentReasons = "Is there a particular reason?";
    public const string OtherReasonDetails = "Other (please provide additional information)";
}

/// <summary>
/// Questions on losing a family member, with two separate Other prompts: one after the relation
/// question and one after the question on how the loss affected payments.
/// </summary>
public static class LostFamilyMemberContent
{
    public const string IsRelative = "What was your relation to the lost Family Member?";
    public const string OtherRelativeDetails = "Other (please provide additional information)";
    public const string DateRelativeDeathOccur = "When did the loss occur?";
    public const string LostFamilyMemberAffects = "How did this affect your ability to pay debts?";
    public const string OtherReasonDetails = "Other (please provide additional information)";
    /// <summary>
    /// This text and the next are word for word the same as the last two questions in
    /// RelationshipBreakdownContent.
    /// </summary>
    public const string IsAdditionalFinancialResponsibilities = "Have you taken on additional financial responsibilities as a result of the loss?";
    public const string IsOnGoingLegalDisputesAndCost = "Are there ongoing legal disputes and costs?";
}

/// <summary>
/// Unlike LostEmploymentContent there is no new-job date here, only whether another second job is
/// being sought.
/// </summary>
public static class LostSecondJobContent
{
    public const string DateLoseSecondJob = "When did you lose your Second Job?";
    public const string LostSecondJobReasons = "Is there a particular reason?";
    public const string OtherReasonDetails = "Other (please provide additional information)";
    public const string IsLookingAnotherSecondJob = "Are you looking for a Second Job?";
}

/// <summary>
/// Option texts compare by exact spelling, so "Defacto" must be matched as one word with no hyphen.
/// </summary>
public static class MaritalStatusDescription
{
    public const string Single = "Single";
    public const string Married = "Married";
    public const string Defacto = "Defacto";
    public const string Separated = "Separated";
    public const string Widowed = "Widowed";
}

/// <summary>
/// The medical section has two Other prompts, each following its own list question (effects, then
/// expenses). The certificate date question follows IsMedicalCertificate, and its "it" refers to
/// that certificate.
/// </summary>
public static class MedicalCircumstancesContent
{
    public const string AffectedAbilityToPayDebts = "What Medical Circumstances affected your ability to pay your debts?";
    public const string HasIllness = "Who had this health issue?";
    public const string DateIllnessFirstArise = "When did this health issue first arise?";
    public const string MedicalCircumstancesAffects = "How did this affect your ability to pay debts?";
    public const string OtherReasonDetails = "Other (please provide additional information)";
    public const string MedicalCircumstancesExpenses = "What were your Medical Expenses?";
    public const string OtherExpensesDetails = "Other (please provide additional information)";
    public const string DateIncreasedCostsStarted = "When did you start to incur these increased costs?";
    public const string IsMedicalCertificate = "Do you have a Medical or Doctors Certificate?";
    public const string DateMedicalCertificate = "When is it dated approximately?";
}

public static class NaturalDisasterContent
{
    public const string DateOfOccurance = "When did the Natural Disaster occur?";
    public const string NaturalDisasterDetails = "Please provide details of what occurred?";
    public const string IsImpactedFinances = "Has the Natural Disaster impacted your financial circumstances?";
    public const string NaturalDisasterAffects = "How did this affect your ability to pay debts?";
    public const string OtherReasonDetails = "Other (please provide additional information)";
}

/// <summary>
/// Several member names differ from their texts: HouseMortgage shows "Home Loan",
/// MotorVehicleSecurity "Car Loan", BusinessSecurity "Business Loan" and BillofSale "Disconnected
/// Service Bills". Match on the text, not the name, when tracing a shown value.
/// </summary>
public static class NatureOfDebtDescription
{
    public const string CreditCard = "Credit Card";
    public const string StoreCard = "Store Card";
    public const string PersonalLoan = "Personal Loan";
    public const string HouseMortgage = "Home Loan";
    public const string MotorVehicleSecurity = "Car Loan";
    public const string BusinessSecurity = "Business Loan";
    public const string ChattelMortgage = "Chattel Mortgage";
    /// <summary>
    /// The text "Overdrawn Account" also appears in both status-of-debt lists, so the same text can
    /// stand for a debt type and for a status.
    /// </summary>
    public const string OverdrawnAccount = "Overdrawn Account";
    public const string Other = "Other";
    public const string BillofSale = "Disconnected Service Bills";
    public const string HirePurchase = "Hire Purchase";
    public const string Lease = "Lease";
    public const string PayDayLoan = "Pay Day Loan";
    public const string BuyNowPayLater = "Buy Now Pay Later";
    public const string TaxDebt = "Tax Debt";
    /// <summary>
    /// Gives an explicit choice for having no type, kept apart from Other.
    /// </summary>
    public const string NotApplicable = "Not Applicable";
}

/// <summary>
/// Two free-text prompts: a general Other and one tied to budgeting complications.
/// </summary>
public static class OvercommitmentContent
{
    public const string OvercommitmentReasons = "What were the reasons?";
    public const string OtherReasonDetails = "Other (please provide additional information)";
    public const string BudgetingComplicationsDetails = "Budgeting Complications (Please provide additional information)";
}

public static class PartnerLostEmploymentContent
{
    public const string DateLoseJob = "When did your Partner lose their Employment?";
    public const string IsSinceGainedNewJob = "Has your Partner since regained New Employment?";
    public const string DateStartNewJob = "When did/does your Partner start their New Employment?";
    public const string PartnerLostEmploymentReasons = "Is there a particular reason?";
    public const string OtherReasonDetails = "Other (please provide additional information)";
}

/// <summary>
/// None = 0 is the default value of the type. Values step by 100 from YourDetails (100) to
/// GovernmentDebt (3600). In both runs numeric order follows declaration order, so comparing two
/// members with &lt; or &gt; orders them as listed. The underlying type is short, so any added
/// value must stay at or below 32767.
/// </summary>
public enum ProgressAppForm : short
{
    None                          = 0,

    YourDetails                   = 100,
    LivingArrangements            = 200,
    CurrentResidence              = 300,    
    PreviousResidence             = 400,
    Employment                    = 500,
    BusinessDealings              = 600,
    BusinessDetails               = 700,
    CompanyDetails                = 800,
    TrustDetails                  = 900,
    YourCircumstances             = 1000, 
    /// <summary>
    /// The members from here to Incarceration (1100 to 2500) carry the same names as the event
    /// texts in YourCircumstancesContent.
    /// </summary>
    LivingCostsIncreased          = 1100, 
    LostEmployment                = 1200, 
    IncomeReduction               = 1300, 
    LostSecondJob                 = 1400, 
    PartnerLostEmployment         = 1500, 
    Overcommitment                = 1600, 
    UnexpectedExpenses            = 1700, 
    MedicalCircumstances          = 1800, 
    BirthOfChild                  = 1900, 
    LostFamilyMember              = 2000, 
    RelationshipBreakdown         = 2100, 
    BusinessChallenges            = 2200, 
    NaturalDisaster               = 2300, 
    Addiction                     = 2400, 
    Incarceration                 = 2500, 
    AssetsDebts                   = 2600,
    UnsecuredDebts                = 2700, 
    YourIncome                    = 2800, 
    PartnerIncome                 = 2900, 
    LivingExpenses                = 3000, 
    BudgetSummary                 = 3100, 
    Review                        = 3200,
    Solutions                     = 3300,
    HomeOwnership                 = 3400,
    SaveableDebts                 = 3500,
    GovernmentDebt                = 3600,
    /// <summary>
    /// From here each value is one more than the last, starting at 3607 rather than at the next
    /// step of 100.
    /// </summary>
    BrokerCompensation = 3607,
    DmpReleaseForm = 3608,
    DraftEmail = 3609,
    BankInfo = 3610,
    ResharpInfo = 3611,
    FederalTaxRefundSetOff = 3612,
    StateTaxRefundSetOff = 3613,
    PreAssessSitus = 3614,
    PreAssessBankruptcy = 3615,
    PreAssess168HLien = 3616,
    PreAssessDisclosure = 3617,
    PreAssessAvailableOptions = 3618,
    PreAssessStateLaw = 3619,
    StopFlowGeneric = 3620,
    StopFlowState = 3621,
    StopFlowAuthorization = 3622,
    StopFlowContinueProgram = 3623,
    StopFlowHardshipLetter = 3624,
    DmpMatters = 3625,
    Sca = 3626,
    IcaType = 3627,
    Signature = 3628,
    Tax = 3629,
    Disclosures = 3630,
    FairHousing = 3631,
    Notes = 3632,
}

/// <summary>
/// AdditionalDebtAmount follows IsAdditionalDebt, and RelationshipBreakdownAffects follows
/// IsAffectEmployment. Each asks for more detail on the question before it.
/// </summary>
public static class RelationshipBreakdownContent
{
    public const string DateBreakdownOccur = "When did the Relationship Breakdown occur?";
    public const string IsChildSupportBeingPaid = "Are you paying for Child Support or Maintenance?";
    public const string IsAdditionalDebt = "Did you take on additional debts?";
    public const string AdditionalDebtAmount = "Approximately how much in additional debts?";
    public const string IsHigherLivingCost = "Did you take on significantly higher Living Costs?";
    public const string IsAffectEmployment = "Has this affected your Employment?";
    public const string RelationshipBreakdownAffects = "How did it affect your Employment?";
    /// <summary>
    /// Word for word the same text as the LostFamilyMemberContent member of the same name.
    /// </summary>
    public const string IsAdditionalFinancialResponsibilities = "Have you taken on additional financial responsibilities as a result of the loss?";
    public const string IsOnGoingLegalDisputesAndCost = "Are there ongoing legal disputes and costs?";
}

public static class ResidencyDescription
{
    public const string Own = "Own";
    public const string Buying = "Buying";
    public const string Renting = "Renting";
    public const string FreeAccommodation = "Free Accommodation";
    public const string Lease = "Lease";
}

/// <summary>
/// The first eight labels share their texts with UnsecuredDebtsContent, which adds OpenDate and has
/// none of the asset fields. They are still separate literals, so each list can be reworded alone.
/// </summary>
public static class SecuredDebtsContent
{
    public const string NatureOfDebt = "Type of Debt";
    public const string CreditorName = "Creditor Name";
    public const string AccountNumber = "Account Number/Reference";
    public const string AmountOwing = "Amount Owing";
    public const string RepaymentAmount = "Minimum Repayment Amount";
    public const string IsJoint = "Is this a joint debt?";
    public const string IsHardship = "Have you requested Hardship?";
    public const string StatusOfDebt = "What is the status of the debt?";
    public const string AssetValue = "Asset Value";
    public const string CarDetails = "Secured Asset/Car Details";
    public const string ResaleValue = "Resale Value";
    public const string Make = "Make";
    public const string Model = "Model";
    public const string Year = "Year";
    public const string Transmission = "Transmission";
    /// <summary>
    /// Built at compile time from AssetValue by constant string interpolation, giving "Select Asset
    /// Value from Properties Owned". Changing AssetValue's text changes this label as well.
    /// </summary>
    public const string AssetDescription = $"Select {AssetValue} from Properties Owned";
    public const string Shortfall = "Secured Shortfall";
}

/// <summary>
/// Status texts that differ from UnsecuredStatusOfDebtDescription: "Behind With Repayments" against
/// "Arrears", "Collection Agent" against "Collection Agency", and "Judgement" against "Judgement
/// Received". A text from one list therefore never equals its counterpart in the other. "Up to
/// Date", "Legal Action" and "Overdrawn Account" match, even though the member names UptoDate and
/// UpToDate differ in case.
/// </summary>
public static class SecuredStatusOfDebtDescription
{
    public const string BehindWithRepayments = "Behind With Repayments";
    public const string UptoDate = "Up to Date";
    public const string LegalAction = "Legal Action";
    public const string CollectionAgent = "Collection Agent";
    public const string Judgement = "Judgement";
    public const string OverdrawnAccount = "Overdrawn Account";
}

public static class TransmissionDescription
{
    public const string Auto = "Auto";
    public const string Manual = "Manual";
}

/// <summary>
/// The two texts match the choices named in the UnexpectedExpensesContent.TypeOfExpense question.
/// </summary>
public static class TypeOfExpenseDescription
{
    public const string OneOff = "One-off";
    public const string Ongoing = "Ongoing";
}

public static class UnexpectedExpensesContent
{
    public const string DateOfUnexpectedExpenses = "When did the Unexpected Expenses first occur?";
    public const string TypeOfExpense = "Was the Unexpected Expense a one-off or are the Expenses ongoing?";
    public const string UnexpectedExpensesReasons = "What was the cause of the Unexpected Expenses?";
    public const string OtherReasonDetails = "Other (please provide additional information)";
}

public static class UnsecuredDebtsContent
{
    public const string NatureOfDebt = "Type of Debt";
    public const string CreditorName = "Creditor Name";
    public const string AccountNumber = "Account Number/Reference";
    public const string AmountOwing = "Amount Owing";
    public const string RepaymentAmount = "Minimum Repayment Amount";
    public const string OpenDate = "Open Date";
    public const string IsJoint = "Is this a joint debt?";
    public const string IsHardship = "Have you requested Hardship?";
    public const string StatusOfDebt = "What is the status of the debt?";
}

public static class UnsecuredStatusOfDebtDescription
{
    public const string Arrears = "Arrears";
    public const string UpToDate = "Up to Date";
    public const string LegalAction = "Legal Action";
    public const string CollectionAgent = "Collection Agency";
    public const string Judgement = "Judgement Received";
    public const string OverdrawnAccount = "Overdrawn Account";
}

/// <summary>
/// Labels for document kinds. PriorIncome, CourtDocuments, SuperPayout and AssetSoldReceipt each
/// have a second, shorter text in the matching ...Description constant. For some members the name
/// and the text differ, such as RapidIdReport ("Id Verification") and
/// ProposalPackageAdditionalDocuments ("Additional Documents").
/// </summary>
public static class UploadDocumentsContent
{
    public const string UploadDocuments = "Upload Documents";
    public const string CreditorProposalSummary = "Creditor Proposal Summary";
    public const string LetterOfAuthority = "Letter of Authority";
    public const string ProposalPackageAdditionalDocuments = "Additional Documents";
    public const string ApplicationFormSubmission = "Application Form Submission";
    public const string RapidIdReport = "Id Verification";
    public const string PhotoIdentification = "Photo Identification";
    public const string BankStatements = "Bank Statements";
    public const string Payslips = "Payslips";
    public const string BASStatements = "BAS Statements";
    public const string CentrelinkStatements = "Centrelink Statement";
    public const string ChildSupportStatements = "Child Support Statement";
    public const string EvidenceOfIncome = "Evidence of Other Income";
    public const string StatementOfShares = "Statement of Shares";
    public const string PriorIncome = "Evidence of Prior Income";
    public const string PriorIncomeDescription = "Prior Income";
    public const string CourtDocuments = "Legal Actions - Court Documents";
    public const string CourtDocumentsDescription = "Court Documents";
    public const string FamilyLawDocuments = "Family Law Documents";
    public const string SuperPayout = "Supporting Bank Statement Showing Super Payout";
    public const string SuperPayoutDescription = "Super Payout Supporting Bank Statement";
    public const string AssetSoldReceipt = "Receipt/Settlement Statements of Assets Sold";
    public const string AssetSoldReceiptDescription = "Asset Sold Receipt Statements";
    public const string CompanyFinancialStatements = "Company Financial Statements";
    public const string TrustDeed = "Trust Deed";
    public const string DVOPapers = "DVO Papers";
}

/// <summary>
/// Three answer texts, with Not Sure placed between Yes and No.
/// </summary>
public static class YesNotSureNoDescription
{
    public const string Yes = "Yes";
    public const string NotSure = "Not Sure";
    public const string No = "No";
}

/// <summary>
/// Questions for the circumstances section, followed by a second group of event texts after the
/// blank line.
/// </summary>
public static class YourCircumstancesContent
{
    public const string ParticularReason = "Is there a particular reason?";
    public const string OtherDetails = "Other (please provide additional information)";
    public const string AffectedAbilityToRepay = "How did this affect your ability to pay debts?";
    public const string IsChangeOccurred = "Have you experienced a substantial change to your income or household expenses?";
    public const string IsAffectedAbilityToRepay = "Has this effected your ability to pay your debts?";
    public const string IsUpToDateInPayments = "Are you currently up to date with payments to Creditors?";
    public const string IsSacrificedLivingCosts = "Are you sacrificing Living Costs to meet your payments to Creditors?";
    /// <summary>
    /// Asks when the sacrificing asked about in the line above began.
    /// </summary>
    public const string SacrificedLivingCostsDate = "Date you started sacrificing Living Costs?";
    public const string LastPaymentDate = "Date last able to pay a Creditor?";
    public const string SelectedCircumstancesReasons = "Please select all relevant events that have impacted your current financial position";
    public const string InsolventOtherDetails = "Please explain in a few sentences including dates and events that effected your financial situation (include dates)";
    public const string SelectedGotInfoFrom = "Where did you obtain information on available debt solutions?";
    public const string SelectedStepsIsSpokenTo = "Steps taken to manage debt?";
    public const string StepsIsOtherDetails = "Other (please provide additional information)";
    public const string IsBankruptDebtagreement = "Have you ever entered a Part IX Debt Agreement or Bankruptcy to clear your debts?";
    /// <summary>
    /// Follows the question above, asking for the year that the entered agreement or bankruptcy
    /// ended.
    /// </summary>
    public const string YearBankruptcyFinalised = "Year Part IX Debt Agreement or Bankruptcy was finalised";
    public const string DateDischargedBankrupt10Years = "Date Discharged";
    public const string IsCompanyDirectorOrManager = "Are you a company director or are responsible for managing a company?";
    public const string IsProfessionalBodyMemberOrLicensed = "Are you a member of a professional body, a hold licence or work in an industry that requires security clearance?";
    public const string PotentialFinancialGainsNext5Years = "Could you be entitled to any financial gains in the next 3-5 years?  Such as an inheritance, significant gifts, tax refunds, insurance payouts, legal settlements or other unexpected financial gains.";
    public const string ConcernedAboutTravelRestrictionsNext3Years = "Would a restriction on overseas travel concern you over the next 3 years?";
    public const string RelinquishedAssetsLast5Years = "Have you sold, transferred or disposed of any assets in the last 5 years?";

    /// <summary>
    /// These event texts share their member names with the fifteen ProgressAppForm members from
    /// LivingCostsIncreased (1100) to Incarceration (2500). Other has no ProgressAppForm
    /// counterpart.
    /// </summary>
    public const string LivingCostsIncreased = "Significant Increase in Living Costs";
    public const string LostEmployment = "Loss of Employment";
    public const string IncomeReduction = "Reduction of Income";
    public const string LostSecondJob = "Loss of Second Job";
    public const string PartnerLostEmployment = "Partner's Loss of Employment";
    public const string Overcommitment = "Overcommitment on Credit";
    public const string UnexpectedExpenses = "Unexpected Expenses";
    public const string MedicalCircumstances = "Medical Circumstances";
    public const string BirthOfChild = "Birth of a Child";
    public const string LostFamilyMember = "Loss of Family Member";
    public const string RelationshipBreakdown = "Relationship Breakdown";
    public const string BusinessChallenges = "Business Challenges";
    public const string NaturalDisaster = "Natural Disaster";
    public const string Addiction = "Addiction";
    public const string Incarceration = "Incarceration";
    public const string Other = "Other";
}
