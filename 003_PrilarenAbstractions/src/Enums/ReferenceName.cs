namespace Prilaren.Abstractions.Enums;

/// <summary>
/// Every member has an explicit value from 1 to 54 with none skipped. New names take 55 onward so
/// stored values keep their meaning.
/// </summary>
public enum ReferenceName
{
    None = 0,
    IdVerification = 1,
    LivingArrangements = 2,
    PartnerGrossIncome = 3,
    CurrentResidence = 4,
    PreviousResidence = 5,
    CurrentEmployment = 6,
    Unemployment = 7,
    BusinessDealings = 8,
    CompanyDetails = 9,
    TrustDetails = 10,
    Circumstances = 11,
    PartIXDebtAgreement = 12,
    SupportingSummary = 13,
    LivingCosts = 14,
    CircumstanceReasons = 15,
    AssetGeneral = 16,
    AssetProperty = 17,
    AssetCashBankAccounts = 18,
    AssetVehicle = 19,
    AssetBusiness = 20,
    AssetHouseholdEffects = 21,
    AssetCaravanBoatMotorcycle = 22,
    AssetShares = 23,
    SecuredDebt = 24,
    SecuredHomeLoan = 25,
    SecuredVehicle = 26,
    UnsecuredDebtAll = 27,
    UnsecuredDebt = 28,
    UnsecuredATODebt = 29,
    UnsecuredDebtExclude = 30,
    UnsecuredDebtOther = 31,
    Income = 32,
    IncomeWages = 33,
    IncomeCentrelink = 34,
    IncomeTrust = 35,
    IncomeRental = 36,
    IncomeInvestments = 37,
    IncomeInterest = 38,
    Income2ndJob = 39,
    IncomeMaintenence = 40,
    IncomeBusiness = 41,
    IncomeSupport = 42,
    IncomeOther = 43,
    Expenses = 44,
    ExpenseContribution = 45,
    ExpenseRates = 46,
    ExpenseMortage = 47,
    ExpensesSecuredCarPayments = 48,
    ExpenseMaintenence = 49,
    ExpenseCreditors = 50,
    ExpenceRentalGoods = 51,
    /// <summary>
    /// The Expence spelling is part of the member name. Renaming it would break references by name
    /// and any text serialised from it.
    /// </summary>
    ExpencePartnerDA = 52,
    BudgetSurplus = 53,
    Review = 54,
}
