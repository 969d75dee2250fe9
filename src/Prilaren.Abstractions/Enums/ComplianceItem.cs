/*
 * Names each question, field and review step of a debtor application as an int, grouped in blocks
 * of one hundred. A heading member sits on the round hundred, such as Employment = 500, and its
 * items take the following numbers, such as TakeHomePay = 503. Blocks run from identity and
 * circumstances through hardship reasons, assets, secured and unsecured debts, income and expenses
 * to the informal and debt agreement terms. Every member has an explicit value, so moving lines
 * changes nothing, but editing a number changes which member any stored or compared integer maps
 * to.
 */
namespace Prilaren.Abstractions.Enums;

/// <summary>
/// Keeps the default int base because values reach 3389, past the 255 limit of the byte base that
/// many other enums in these namespaces use.
/// </summary>
public enum ComplianceItem
{
    /// <summary>
    /// Zero, so this is the value of any field of this type that is never assigned.
    /// </summary>
    None = 0,

    // Identity
    IdVerification = 100,
    /// <summary>
    /// Items follow their heading one apart, so identity spans 100 to 107 and values 108 to 199 are
    /// free for new identity items.
    /// </summary>
    Email = 101,
    Phone = 102,
    VerificationMethod = 103,
    LicenceState = 104,
    LicenceNumber = 105,
    LicenceCardNumber = 106,
    TravelExpiry = 107,

    // Your circumstances
    LivingArrangements = 200,
    MaritalStatus = 201,
    PartnerGrossIncome = 202,

    // Current residence
    CurrentResidence = 300,
    /// <summary>
    /// Addresses are split into Line1 and Line2 members here and also in the previous residence,
    /// trust and asset property blocks.
    /// </summary>
    CurrentAddressLine1 = 301,
    CurrentAddressLine2 = 302,
    CurrentPropertyValue = 303,
    CurrentSecured = 304,

    // Previous residence
    PreviousResidence = 400,
    /// <summary>
    /// Previous residence repeats the current residence items at exactly one hundred higher, so 301
    /// to 304 become 401 to 404. It then adds OwnProperty and SellProperty.
    /// </summary>
    PreviousAddressLine1 = 401,
    PreviousAddressLine2 = 402,
    PreviousPropertyValue = 403,
    PreviousSecured = 404,
    OwnProperty = 405,
    SellProperty = 406,

    // Current employment
    Employment = 500,
    EmploymentStatus = 501,
    EmployedAs = 502,
    TakeHomePay = 503,
    HoursWorked = 504,

    // Business dealings
    BusinessDetails = 600,
    BusinessName = 601,
    ABN = 602,
    StartedOperating = 603,

    // Company details
    CompanyDetails = 700,
    ACN = 701,
    TradingName = 702,

    // Trust details
    TrustDetails = 800,
    TrustName = 801,
    TrusteeNames = 802,
    TrustAddressLine1 = 803,
    TrustAddressLine2 = 804,
    TransferredAssets = 805,
    Distribution = 806,
    ReceiveDistribution = 807,

    // Your circumstances (for Part IX Debt Agreement)
    Circumstances = 900,
    UpToDate = 901,
    StepsTaken = 902,
    /// <summary>
    /// No member has 903, so YearFinalised follows StepsTaken with a gap. Casting 903 to this type
    /// gives an unnamed value whose ToString is just the number.
    /// </summary>
    YearFinalised = 904,
    CircumstancesDetail = 905,
    SupportingSummary = 906,

    // Living costs have increased
    LivingCosts = 1000,
    /// <summary>
    /// Hardship headings from 1000 to 2400 follow the order of CircumstancesReasons, with reason r
    /// lining up with (r + 9) * 100: LivingCostsIncreased 1 matches 1000 and Incarceration 15
    /// matches 2400. Many of these blocks pair a reasons or cause item with an Other item one
    /// higher, as 1001 and 1002 do here.
    /// </summary>
    LivingCostsReasons = 1001,
    LivingCostsOtherReasons = 1002,
    LivingCostsWhichCosts = 1003,
    LivingCostsOtherCosts = 1004,
    LivingCostsEssentialServices = 1005,
    LivingCostsBeforeIncrease = 1006,

    // Lost employment
    LossOfEmployment = 1100,
    LostEmploymentWhenOccured = 1101,
    LostEmploymentGainedNewEmployment = 1102,
    LostEmploymentDateNewEmployment = 1103,
    LostEmploymentReasonLostEmployment = 1104,
    LostEmploymentOtherReason = 1105,

    // Reduction of income
    ReductionOfIncome = 1200,
    ReducedIncomeCause = 1201,
    ReducedIncomeOtherCause = 1202,
    ReducedIncomeWhenOccured = 1203,
    ReducedIncomeExpectHoursReturn = 1204,
    ReducedIncomeDateHoursReturn = 1205,
    ReducedIncomeReason = 1206,
    ReducedIncomeOtherReason = 1207,

    // Lost 2nd Job
    LossSecondJob = 1300,
    Lost2ndEmploymentWhenOccured = 1301,
    Lost2ndEmploymentReason = 1302,
    Lost2ndEmploymentOtherReason = 1303,
    Lost2ndEmploymentLooking = 1304,

    // Partner lost employment
    PartnerLossEmployment = 1400,
    PartnerLostEmploymentWhenOccured = 1401,
    PartnerLostEmploymentNewEmployment = 1402,
    PartnerLostEmploymentDateStartNewJob = 1403,
    PartnerLostEmploymentReason = 1404,
    PartnerLostEmploymentOtherReason = 1405,

    // Overcommitment on credit
    OvercommitmentOnCredit = 1500,
    OvercommitmentReasons = 1501,
    OvercommitmentOtherReason = 1502,
    BudgetingComplications = 1503,

    // Unexpected expenses
    UnexpectedExpenses = 1600,
    UnexpectedExpenseWhenOccured = 1601,
    UnexpectedExpenseTypeOfExpense = 1602,
    UnexpectedExpenseReasons = 1603,
    UnexpectedExpenseOtherReason = 1604,

    // Medical circumstances
    MedicalCircumstances = 1700,
    MedicalWhatCircumstances = 1701,
    MedicalWhoHealthIssue = 1702,
    MedicalWhenOccured = 1703,
    MedicalReasons = 1704,
    MedicalOtherReason = 1705,
    MedicalTypeOfExpense = 1706,
    MedicalOtherExpenses = 1707,
    MedicalDateStarted = 1708,
    MedicalCertificate = 1709,
    MedicalCertificateDate = 1710,

    // Birth of a child
    BirthOfChild = 1800,
    BirthWhenOccured = 1801,
    BirthReasons = 1802,
    BirthOtherReason = 1803,

    // Loss of a family member
    LossOfFamilyMember = 1900,
    LossFamilyRelationship = 1901,
    LossFamilyOtherRelationship = 1902,
    LossFamilyWhenOccured = 1903,
    LossFamilyReasons = 1904,
    LossFamilyOtherReason = 1905,
    LossFamilyAdditionalResponsibilties = 1906,
    LossFamilyOngoingLegalDisputes = 1907,

    // Relationship breakdown
    RelationshipBreakdown = 2000,
    RelationshipBreakdownWhenOccured = 2001,
    /// <summary>
    /// Unlike most neighbouring hardship blocks, relationship breakdown has no pair of a reasons
    /// item and an Other item; its items simply run from 2001 to 2009.
    /// </summary>
    RelationshipBreakdownPayingSupport = 2002,
    RelationshipBreakdownAdditionalDebts = 2003,
    RelationshipBreakdownAdditionalDebtAmount = 2004,
    RelationshipBreakdownHigherLivingCosts = 2005,
    RelationshipBreakdownAffectEmployment = 2006,
    RelationshipBreakdownAffectEmploymentReasons = 2007,
    RelationshipBreakdownAdditionalResponsibilties = 2008,
    RelationshipBreakdownOngoingLegalDisputes = 2009,

    // Business challenges
    BusinessChallenges = 2100,
    BusinessStructure = 2101,
    BusinessChallengeDetails = 2102,
    BusinessOperating = 2103,
    BusinessReasons = 2104,
    BusinessOtherReason = 2105,

    // Natural disaster
    NaturalDisaster = 2200,
    DisasterWhenOccured = 2201,
    DisasterWhatOccured = 2202,
    DisasterImpact = 2203,
    DisasterAbilityToPay = 2204,
    /// <summary>
    /// No reasons member comes before this Other item, so it directly follows DisasterAbilityToPay
    /// at 2204.
    /// </summary>
    DisasterOtherReason = 2205,

    // Addiction
    Addiction = 2300,
    AddictionsWhatAddictions = 2301,
    AddictionsAdditionalInformation = 2302,
    AddictionsStillStruggling = 2303,
    AddictionsSoughtHelp = 2304,
    AddictionsWhenReceiveHelp = 2305,
    AddictionsRequireSupport = 2306,
    AddictionsReasons = 2307,
    AddictionsOtherReason = 2308,

    // Incarceration
    Incarceration = 2400,
    IncarcerationWhenOccured = 2401,
    IncarcerationEnded = 2402,
    IncarcerationWhenEnded = 2403,
    IncarcerationWhenReleased = 2404,
    IncarcerationReasons = 2405,
    IncarcerationOtherReason = 2406,

    // Assets (General)
    Asset = 2500,
    /// <summary>
    /// Property items 2501 to 2506 come before the general asset items, which start at AssetName
    /// 2507.
    /// </summary>
    AssetPropertyAddressLine1 = 2501,
    AssetPropertyAddressLine2 = 2502,
    AssetPropertyStillOwn = 2503,
    AssetPropertyValue = 2504,
    AssetPropertyForSale = 2505,
    AssetPropertyDateSold = 2506,
    AssetName = 2507,
    AssetDescription = 2508,
    AssetValue = 2509,
    AssetJoint = 2510,
    AssetPercentOwned = 2511,
    AssetType = 2512,
    AssetResaleValue = 2513,
    AssetVehicleDetails = 2514,
    AssetVehicleTransmission = 2515,
    AssetSecured = 2516,

    // Secured Debts
    SecuredDebt = 2600,
    /// <summary>
    /// Secured and unsecured blocks share many item names at different offsets: SecuredCreditorName
    /// 2601 pairs with UnsecuredCreditorName 2702, and SecuredArrears 2618 with UnsecuredArrears
    /// 2720. Mapping one block to the other therefore needs a list of pairs, not a fixed number
    /// added.
    /// </summary>
    SecuredCreditorName = 2601,
    SecuredCreditorType = 2602,
    SecuredAccountNumber = 2603,
    SecuredAmountOwing = 2604,
    SecuredMinimumRepayment = 2605,
    SecuredJointDebt = 2606,
    SecuredRequestHardship = 2607,
    SecuredDebtStatus = 2608,
    SecuredDebtNature = 2609,
    SecuredContingentDebt = 2610,
    SecuredExcludeThreshold = 2611,
    SecuredRelatedCreditor = 2612,
    SecuredCreditorRelationship = 2613,
    SecuredDebtAmount = 2614,
    SecuredPurchaseDebt = 2615,
    SecuredAmountPaid = 2616,
    SecuredIsSecurityGuarantor = 2617,
    SecuredArrears = 2618,
    SecuredSecurity = 2619,
    SecuredGuarantor = 2620,

    // Unsecured Debts
    UnsecuredDebt = 2700,
    UnsecuredDebtType = 2701,
    UnsecuredCreditorName = 2702,
    UnsecuredCreditorType = 2703,
    UnsecuredRelatedCreditor = 2704,
    UnsecuredCreditorRelationship = 2705,
    UnsecuredPurchaseDebt = 2706,
    UnsecuredDebtAmount = 2707,
    UnsecuredAmountPaid = 2708,
    UnsecuredAccountNumber = 2709,
    UnsecuredAmountOwing = 2710,
    UnsecuredMinimumRepayment = 2711,
    /// <summary>
    /// No member has 2712, so UnsecuredJoint follows UnsecuredMinimumRepayment at 2711 and the
    /// remaining unsecured items are numbered from 2713.
    /// </summary>
    UnsecuredJoint = 2713,
    UnsecuredOpenDate = 2714,
    UnsecuredRequestedHardship = 2715,
    UnsecuredDebtStatus = 2716,
    UnsecuredContingentDebt = 2717,
    UnsecuredExcludeThreshold = 2718,
    UnsecuredIsSecurityGuarantor = 2719,
    UnsecuredArrears = 2720,
    UnsecuredSecurity = 2721,
    UnsecuredGuarantor = 2722,

    // Debtor Income
    Income = 2800,
    /// <summary>
    /// Debtor income 2801 to 2813 and partner income 2901 to 2913 match one for one at plus 100,
    /// such as NetRental 2808 and PartnerNetRental 2908. The rule partner item = debtor item + 100
    /// holds for every pair.
    /// </summary>
    WagesJob1 = 2801,
    WagesJob2 = 2802,
    SoleTrader = 2803,
    NonTaxableCentrelink = 2804,
    TaxableCentrelink = 2805,
    NonTaxableBenefits = 2806,
    ChildOrSpouseMaintenance = 2807,
    NetRental = 2808,
    OtherTaxable = 2809,
    DividendsAndInterest = 2810,
    IncomeTrust = 2811,
    PaymentsFromDependantsTowardSecuredDebts = 2812,
    SupportOther = 2813,

    // Partner Income
    PartnerIncome = 2900,
    PartnerWagesJob1 = 2901,
    PartnerWagesJob2 = 2902,
    PartnerSoleTrader = 2903,
    PartnerNonTaxableCentrelink = 2904,
    PartnerTaxableCentrelink = 2905,
    PartnerNonTaxableBenefits = 2906,
    PartnerChildOrSpouseMaintenance = 2907,
    PartnerNetRental = 2908,
    PartnerOtherTaxable = 2909,
    PartnerDividendsAndInterest = 2910,
    PartnerIncomeTrust = 2911,
    PartnerPaymentsFromDependantsTowardSecuredDebts = 2912,
    PartnerSupportOther = 2913,

    // Expenses
    Expenses = 3000,
    ExpenseContribution = 3001,
    HouseholdExpenditure = 3002,
    Rent = 3003,
    Board = 3004,
    Rates = 3005,
    HomeMaintenance = 3006,
    Food = 3007,
    PhoneInternet = 3008,
    Entertainment = 3009,
    Utilities = 3010,
    HealthInsurance = 3011,
    Medical = 3012,
    SecuredCarPayments = 3013,
    ClothingShoesHair = 3014,
    CarCosts = 3015,
    Transport = 3016,
    OtherInsurance = 3017,
    SchoolFees = 3018,
    ChildCare = 3019,
    ChildSupportPayment = 3020,
    ChildExpenses = 3021,
    Fines = 3022,
    RentalGoods = 3023,
    OtherHousehold = 3024,
    ExcessiveCarCosts = 3025,
    ExcessiveMedicalCosts = 3026,
    PersonalAccident = 3027,
    Alchohol = 3028,
    PrivateEducation = 3029,
    Incidentals = 3030,
    NonDividendCreditorPayments = 3031,
    SecuredCreditorPayments = 3032,
    OtherExpenses = 3033,

    // Partner Support/Maintenance
    PartnerSupport = 3034,
    /// <summary>
    /// PartnerSupport, this item and Mortgage at 3036 sit under their own headings but continue the
    /// expense numbering. For all three, value / 100 gives 30, the Expenses block.
    /// </summary>
    PartnerSupportDescription = 3035,

    // Mortgage
    Mortgage = 3036,

    // Budget/Capacity summary
    BudgetSummary = 3100,

    // Bank Statements
    BankStatements = 3101,

    // Informal Terms
    ReviewInformalTerms = 3200,
    /// <summary>
    /// Informal and debt agreement terms share names with IA or DA suffixes, such as SurplusIA 3201
    /// and SurplusDA 3301. The DA block inserts RealisationChargeDA and three threshold items, so
    /// later matches drift apart: AdminFeeIA 3206 pairs with AdminFeeDA 3307, and IncomeRatioIA
    /// 3207 with IncomeRatioDA 3311.
    /// </summary>
    SurplusIA = 3201,
    PaymentIA = 3202,
    NumberOfPaymentsIA = 3203,
    TotalPaymentsMadeIA = 3204,
    DividendIA = 3205,
    AdminFeeIA = 3206,
    IncomeRatioIA = 3207,
    SurplusRatioIA = 3208,
    UnsecuredDebtRatioIA = 3209,

    // Debt Agreement
    ReviewDATerms = 3300,
    SurplusDA = 3301,
    PaymentDA = 3302,
    NumberOfPaymentsDA = 3303,
    TotalPaymentsMadeDA = 3304,
    DividendDA = 3305,
    RealisationChargeDA = 3306,
    AdminFeeDA = 3307,
    IncomeThresholdDA = 3308,
    AssetThresholdDA = 3309,
    DebtThresholdDA = 3310,
    IncomeRatioDA = 3311,
    SurplusRatioDA = 3312,
    UnsecuredDebtRatioDA = 3313,
    /// <summary>
    /// Eleven income steps take 3314 to 3324, then eleven spouse steps take 3325 to 3335. Step n is
    /// therefore 3313 + n and spouse step n is 3324 + n; for example, SetSpouseIncomeStep4 = 3328.
    /// </summary>
    SetIncomeStep1 = 3314,
    SetIncomeStep2 = 3315,
    SetIncomeStep3 = 3316,
    SetIncomeStep4 = 3317,
    SetIncomeStep5 = 3318,
    SetIncomeStep6 = 3319,
    SetIncomeStep7 = 3320,
    SetIncomeStep8 = 3321,
    SetIncomeStep9 = 3322,
    SetIncomeStep10 = 3323,
    SetIncomeStep11 = 3324,
    SetSpouseIncomeStep1 = 3325,
    SetSpouseIncomeStep2 = 3326,
    SetSpouseIncomeStep3 = 3327,
    SetSpouseIncomeStep4 = 3328,
    SetSpouseIncomeStep5 = 3329,
    SetSpouseIncomeStep6 = 3330,
    SetSpouseIncomeStep7 = 3331,
    SetSpouseIncomeStep8 = 3332,
    SetSpouseIncomeStep9 = 3333,
    SetSpouseIncomeStep10 = 3334,
    SetSpouseIncomeStep11 = 3335,
    COADDebtAmount = 3336,
    CODDebtAmount = 3337,
    CollectionRelatedToClient = 3338,
    CollectionRelationship = 3339,
    CreditorRelatedToClient = 3340,
    CreditorRelationship = 3341,
    PurchasedCollectionDebt = 3342,
    PurchasedCollectionDebtAmount = 3343,
    PurchasedCreditorDebt = 3344,
    PurchasedCreditorDebtAmount = 3345,
    /// <summary>
    /// Loa items come in General and Tnc variants for arrears, guarantor and security, spread over
    /// 3346 to 3353. They do not strictly alternate: LoaSecurityGuarantGeneral 3351 sits between
    /// LoaSecurityGeneral 3350 and LoaSecurityGuarantorTnc 3352.
    /// </summary>
    LoaArrearsGeneral = 3346,
    LoaArrearsTnc = 3347,
    LoaGuarantorGeneral = 3348,
    LoaGuarantorTnc = 3349,
    LoaSecurityGeneral = 3350,
    LoaSecurityGuarantGeneral = 3351,
    LoaSecurityGuarantorTnc = 3352,
    LoaSecurityTnc = 3353,
    AssetOwnedSuburb = 3354,
    AssetOwnedWho = 3355,
    CustomerSolution = 3356,
    /// <summary>
    /// Values 3357 to 3362 are not defined, and numbering resumes here after CustomerSolution 3356.
    /// </summary>
    BrokerCompensation = 3363,
    DmpReleaseForm = 3364,
    DraftEmail = 3365,
    BankInfo = 3366,
    ResharpInfo = 3367,
    FederalTaxRefundSetOff = 3368,
    StateTaxRefundSetOff = 3369,
    /// <summary>
    /// Pre-assessment, stop-flow, signature and disclosure items continue up to 3389 inside the
    /// 33xx range, so value / 100 still groups them with ReviewDATerms at 3300.
    /// </summary>
    PreAssessSitus = 3370,
    PreAssessBankruptcy = 3371,
    PreAssess168HLien = 3372,
    PreAssessDisclosure = 3373,
    PreAssessAvailableOptions = 3374,
    PreAssessStateLaw = 3375,
    StopFlowGeneric = 3376,
    StopFlowState = 3377,
    StopFlowAuthorization = 3378,
    StopFlowContinueProgram = 3379,
    StopFlowHardshipLetter = 3380,
    DmpMatters = 3381,
    Sca = 3382,
    IcaType = 3383,
    Signature = 3384,
    TaxSdlca = 3385,
    TaxWillPower = 3386,
    Disclosures = 3387,
    FairHousing = 3388,
    /// <summary>
    /// This is the highest value, so new items in this block can take 3390 to 3399.
    /// </summary>
    FairHousingDisclosure = 3389,
}
