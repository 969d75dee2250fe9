/*
 * Income kinds as int, with Unknown at -1 and named values 1 to 28 with no gaps. Zero is not
 * defined, so a default IncomeDetailType holds an unnamed value rather than Unknown.
 */
namespace Prilaren.Abstractions.Forms;

public enum IncomeDetailType
{
    Unknown = -1,
    /// <summary>
    /// WagesJob1 and WagesJob2 are 1 and 2 here but 2801 and 2802 in ComplianceItem, so casting one
    /// enum to the other does not carry the meaning across.
    /// </summary>
    WagesJob1 = 1,
    WagesJob2 = 2,
    WagesJob3 = 3,
    TaxableAllowances = 4,
    Overtime = 5,
    TaxableTrustDistributions = 6,
    TaxableCentrelink = 7,
    NetRental = 8,
    DividendsAndInterest = 9,
    SoleTrader = 10,
    Partnership = 11,
    OtherTaxable = 12,
    NonTaxableBenefits = 13,
    NonTaxableCentrelink = 14,
    ChildOrSpouseMaintenance = 15,
    OtherNonTaxable = 16,
    FromEmployment = 17,
    PartTimeJob = 18,
    FromGovernmentBenefits = 19,
    GovernmentBenefit = 20,
    ChildSupport = 21,
    ParentalMaintenance = 22,
    FromOtherSmallBusinessIncome = 23,
    FromRegularSelfEmploymentIncome = 24,
    RegularDistributionIncome = 25,
    ParttimeFlexiSuper = 26,
    SuperRevert = 27,
    PayFromWorkLevies = 28,
}
