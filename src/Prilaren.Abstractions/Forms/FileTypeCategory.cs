namespace Prilaren.Abstractions.Forms;

/// <summary>
/// Values are grouped by purpose rather than by number. CreditorProposal, ZALVOROAdditionalDocuments
/// and Loa sit in Downloads despite their high values. The next free value is 38.
/// </summary>
public enum FileTypeCategory : byte
{
    None = 0,

    // Downloads
    AppFormPdf = 1,
    RapidIdReport = 2,
    BankruptcyFormPdf = 3,
    Proposal = 4,
    /// <summary>
    /// Values 24, 25 and 37 were placed with the download kinds, after the upload numbers 5 to 23.
    /// </summary>
    CreditorProposal = 24,
    ZALVOROAdditionalDocuments = 25,
    Loa = 37,

    // Uploads
    PhotoIdentification = 5,
    Payslips = 6,
    BASStatements = 7,
    CentrelinkStatements = 8,
    ChildSupportStatements = 9,
    EvidenceOfIncome = 10,
    BankStatements = 11,
    PriorIncome = 12,
    CourtDocuments = 13,
    FamilyLawDocuments = 14,
    SuperPayout = 15,
    AssetSoldReceipt = 16,
    CompanyFinancialStatements = 17,
    TrustDeed = 18,
    DVOPapers = 19,
    HardshipReasons = 20,
    SecuredDebt = 21,
    UnsecuredDebt = 22,
    StatementOfShares = 23,

    // Admin Uploads
    AdminSignedApplication = 26,
    AdminRPALoA = 27,
    AdminDebtAgreementFeeDisclosureEstimate = 28,
    AdminDebtAgreementFeeDisclosureExact = 29,
    AdminSupportingBankStatement = 30,
    AdminCreditCheck = 31,
    AdminEngagementKit = 32,
    AdminRfsLoA = 33,
    AdminAssetValuation = 34,
    AdminOtherWorkpaper = 35,
    AdminCorrespondenceDeposit = 36,
    SignedEngagementKitZALVORO = 38,
    // Evidence of income
    SpouseIncome = 39,
    TaxReturn = 40,
    // Bankruptcy form sections
    IdentificationToSigners = 41,
    SupportingDocForm6 = 42,
    AssetsMoreThan5 = 43,
    SuperannuationOver10000 = 44,
    FMWacRgaEtc = 45,
    MisceHouseholdFurnitureMaterials = 46,
    StocksInTrade = 47,
    MotorVehicleList = 48,
    // Upload page sections
    VerificationType = 51,
    SupportingDocument = 52,
    AdminBalanceFileExemptFromUpload = 53,
    // Hardship plan documents
    RevisedProposal = 54,
}
