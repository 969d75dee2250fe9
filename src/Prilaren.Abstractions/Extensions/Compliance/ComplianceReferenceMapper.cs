/*
 * Translates income, support and expense records into ComplianceItem values by a pure lookup on
 * one field of each record. Income and support each have a pair of methods, one for the applicant
 * and one for the partner. Both methods in a pair switch on the same source enum, but the partner
 * method returns the Partner-prefixed item. Expenses are matched on a string list identifier
 * rather than an enum. Every method falls back to ComplianceItem.None for anything it does not
 * list, so callers get a value rather than an exception.
 */
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;

namespace Prilaren.Abstractions.Extensions.Compliance;

public static class ComplianceReferenceMapper
{
    /// <summary>
    /// Reads only IncomeDetailType, and any IncomeDetailType member not listed maps to None. A new
    /// income kind therefore stays unmapped until a case is added here and in the partner method.
    /// </summary>
    public static ComplianceItem GetIncomeComplianceItem(this IncomeModel income)
    {
        return income.IncomeDetailType switch
        {
            IncomeDetailType.WagesJob1 => ComplianceItem.WagesJob1,
            IncomeDetailType.WagesJob2 => ComplianceItem.WagesJob2,
            IncomeDetailType.SoleTrader => ComplianceItem.SoleTrader,
            IncomeDetailType.NonTaxableCentrelink => ComplianceItem.NonTaxableCentrelink,
            IncomeDetailType.TaxableCentrelink => ComplianceItem.TaxableCentrelink,
            IncomeDetailType.NonTaxableBenefits => ComplianceItem.NonTaxableBenefits,
            IncomeDetailType.ChildOrSpouseMaintenance => ComplianceItem.ChildOrSpouseMaintenance,
            IncomeDetailType.NetRental => ComplianceItem.NetRental,
            IncomeDetailType.OtherTaxable => ComplianceItem.OtherTaxable,
            _ => ComplianceItem.None,
        };
    }

    /// <summary>
    /// Has the same cases as GetIncomeComplianceItem, so a change to one switch needs the matching
    /// change in the other. For example, WagesJob1 gives PartnerWagesJob1 here and WagesJob1 there.
    /// </summary>
    public static ComplianceItem GetPartnerIncomeComplianceItem(this IncomeModel income)
    {
        return income.IncomeDetailType switch
        {
            IncomeDetailType.WagesJob1 => ComplianceItem.PartnerWagesJob1,
            IncomeDetailType.WagesJob2 => ComplianceItem.PartnerWagesJob2,
            IncomeDetailType.SoleTrader => ComplianceItem.PartnerSoleTrader,
            IncomeDetailType.NonTaxableCentrelink => ComplianceItem.PartnerNonTaxableCentrelink,
            IncomeDetailType.TaxableCentrelink => ComplianceItem.PartnerTaxableCentrelink,
            IncomeDetailType.NonTaxableBenefits => ComplianceItem.PartnerNonTaxableBenefits,
            IncomeDetailType.ChildOrSpouseMaintenance => ComplianceItem.PartnerChildOrSpouseMaintenance,
            IncomeDetailType.NetRental => ComplianceItem.PartnerNetRental,
            IncomeDetailType.OtherTaxable => ComplianceItem.PartnerOtherTaxable,
            _ => ComplianceItem.None,
        };
    }

    /// <summary>
    /// Only two SupportType values have items, and any other support type yields None.
    /// </summary>
    public static ComplianceItem GetSupportComplianceItem(this SupportModel support)
    {
        return support.SupportType switch
        {
            SupportType.PaymentsFromDependantsTowardSecuredDebts => ComplianceItem.PaymentsFromDependantsTowardSecuredDebts,
            SupportType.Other => ComplianceItem.SupportOther,
            _ => ComplianceItem.None,
        };
    }

    /// <summary>
    /// Partner counterpart of GetSupportComplianceItem, with the same two cases and the
    /// Partner-prefixed results.
    /// </summary>
    public static ComplianceItem GetPartnerSupportComplianceItem(this SupportModel support)
    {
        return support.SupportType switch
        {
            SupportType.PaymentsFromDependantsTowardSecuredDebts => ComplianceItem.PartnerPaymentsFromDependantsTowardSecuredDebts,
            SupportType.Other => ComplianceItem.PartnerSupportOther,
            _ => ComplianceItem.None,
        };
    }


    public static ComplianceItem GetExpenseComplianceItem(this ExpenseModel expense)
    {
        // Matching is an exact, case-sensitive string comparison on the identifier. For example,
        // "290" gives Rent, while " 290" or "0290" give None. A null identifier matches no
        // constant and also gives None. The identifiers are not in numeric order, so search by
        // value rather than by position when editing.
        return expense.ClnFldExpHdrLstId switch
        {
            "290" => ComplianceItem.Rent,
            "291" => ComplianceItem.Board,
            "5" => ComplianceItem.Rates,
            "292" => ComplianceItem.HomeMaintenance,
            "4" => ComplianceItem.Food,
            "6" => ComplianceItem.PhoneInternet,
            "7" => ComplianceItem.Entertainment,
            "8" => ComplianceItem.Utilities,
            "9" => ComplianceItem.HealthInsurance,
            "293" => ComplianceItem.Medical,
            "11" => ComplianceItem.CarCosts,
            "294" => ComplianceItem.Transport,
            "12" => ComplianceItem.OtherInsurance,
            "13" => ComplianceItem.SchoolFees,
            "295" => ComplianceItem.ChildCare,
            "14" => ComplianceItem.ChildSupportPayment,
            "296" => ComplianceItem.ChildExpenses,
            "15" => ComplianceItem.ClothingShoesHair,
            "297" => ComplianceItem.Incidentals,
            "299" => ComplianceItem.RentalGoods,
            "17" => ComplianceItem.OtherHousehold,
            "10" => ComplianceItem.SecuredCarPayments,
            "16" => ComplianceItem.SecuredCreditorPayments,
            "298" => ComplianceItem.NonDividendCreditorPayments,
            "300" => ComplianceItem.ExcessiveCarCosts,
            "301" => ComplianceItem.ExcessiveMedicalCosts,
            "302" => ComplianceItem.PersonalAccident,
            "303" => ComplianceItem.Alchohol,
            "304" => ComplianceItem.PrivateEducation,
            "305" => ComplianceItem.OtherExpenses,
            _ => ComplianceItem.None,
        };
    }
}
