/*
 * Signed byte kinds of debt with None at -1. Values run 1 to 8, jump to Other at 18, then continue
 * sparsely to 47. Zero, 9 to 17, 19 to 24, 26 and 29 are undefined, so a default value is unnamed.
 */
namespace Prilaren.Abstractions.Forms;

public enum NatureOfDebt : sbyte
{
    None = -1,
    CreditCard = 1,
    StoreCard = 2,
    PersonalLoan = 3,
    HouseMortgage = 4,
    MotorVehicleSecurity = 5,
    BusinessSecurity = 6,
    ChattelMortgage = 7,
    OverdrawnAccount = 8,
    Other = 18,
    BillofSale = 25,
    HirePurchase = 27,
    Lease = 28,
    NotApplicable = 30,
    PayDayLoan = 31,
    BuyNowPayLater = 32,
    TaxDebt = 33,
    MultipleLenders = 34,
    CourtJudgement = 35,
    CreditProviders = 36,
    Fines = 37,
    Furniture = 38,
    Guarantor = 39,
    MedicalDebt = 40,
    RentalGoods = 41,
    Secured_Current = 42,
    Secured_Deferred = 43,
    StateDebtsPlan = 44,
    StudyFee = 45,
    Superannuation = 46,
    Utilities = 47,
}
