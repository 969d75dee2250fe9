/*
 * Expense category labels, their string ids, and the order in which the id-based categories are
 * listed. Labels and ids are paired only by naming. ExpensesListOrder fixes which ids appear and
 * in what sequence. Integer type and detail ids for the payment categories sit in two nested
 * classes.
 */
using Prilaren.Abstractions.Forms;
using System.Collections.Generic;

namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class ExpenseSources
{
    /// <summary>
    /// Twenty-two ids in display order, which is not numeric order. It leaves out the ids for car
    /// payments, secured creditor payments, Other, and the five extra categories from
    /// ExcessiveCarCosts to PrivateEducation, so iterating it never reaches them. The static field
    /// can use constants declared below because constants are fixed at compile time.
    /// </summary>
    public static readonly List<string> ExpensesListOrder = new()
    {
        RentId,
        BoardId,
        RatesBodyCorporateId,
        HomeMaintenanceId,
        FoodId,
        PhoneId,
        EntertainmentId,
        UtilitiesId,
        HealthInsuranceId,
        MedicalCostsId,
        CarCostsId,
        TransportId,
        OtherInsurancesId,
        EducationId,
        ChildCareId,
        ChildSupportId,
        OtherChildCostsId,
        ClothingId,
        IncidentalsId,
        NonDividendCreditorPaymentsId,
        HouseholdRentalGoodsId,
        OtherHouseholdCostsId
    };

    public const string Rent = "Rent";
    public const string Board = "Board";
    public const string RatesBodyCorporate = "Rates & Body Corporate";
    public const string HomeMaintenance = "Home Maintenance";
    public const string Food = "Food";
    public const string Phone = "Phone and Internet";
    public const string Entertainment = "TV & Entertainment";
    public const string Utilities = "Electricity, Gas or Water";
    public const string HealthInsurance = "Health Insurance";
    public const string MedicalCosts = "Medical and Pharmaceutical";
    public const string CarCosts = "Car Costs";
    public const string Transport = "Transport";
    public const string OtherInsurances = "Other Insurances";
    public const string Education = "School Fees and Expenses";
    public const string ChildCare = "Child Care";
    public const string ChildSupport = "Child Support and Maintenance Payments";
    public const string OtherChildCosts = "Other Child Expenses";
    public const string Clothing = "Clothing, Shoes and Hairdressing";
    public const string Incidentals = "Incidentals";
    public const string HouseholdRentalGoods = "Household Rental Goods";
    public const string OtherHouseholdCosts = "Other Household Expenses";
    public const string ExcessiveCarCosts = "Higher than average Car/Travel Costs";
    public const string ExcessiveMedicalCosts = "Higher than average Medical Costs";
    public const string PersonalAccidentInsurance = "Life or Personal Accident Insurance";
    public const string Alcohol = "Alcohol & Smoking Expenses";
    public const string PrivateEducation = "Private School Fees";
    public const string Other = "Other";

    // secured creditor payment
    public const string NonDividendCreditorAndStateDebtPayments = "Payments to creditors not receiving dividend (including Fines/State Debts)";
    /// <summary>
    /// An alias holding the same text as NonDividendCreditorAndStateDebtPayments, so both names
    /// always compare equal.
    /// </summary>
    public const string NonDividendCreditorPayments = NonDividendCreditorAndStateDebtPayments;
    /// <summary>
    /// No string id is declared for mortgage payments; only ExpenseType.MortgagePaymentId and
    /// ExpenseDetail.MortgagePaymentId carry one.
    /// </summary>
    public const string MortgagePayments = "Mortgage Payments";
    public const string CarPayments = "Car Payments to Secured Creditors";
    public const string SecuredCreditorPayments = "Payments to Secured Creditors";

    /// <summary>
    /// The ids are numeric strings and compare as text, not numbers: under ordinal comparison "5"
    /// is greater than "290".
    /// </summary>
    public const string RentId = "290";
    public const string BoardId = "291";
    public const string RatesBodyCorporateId = "5";
    public const string HomeMaintenanceId = "292";
    public const string FoodId = "4";
    public const string PhoneId = "6";
    public const string EntertainmentId = "7";
    public const string UtilitiesId = "8";
    public const string HealthInsuranceId = "9";
    public const string MedicalCostsId = "293";
    public const string CarCostsId = "11";
    public const string TransportId = "294";
    public const string OtherInsurancesId = "12";
    public const string EducationId = "13";
    public const string ChildCareId = "295";
    public const string ChildSupportId = "14";
    public const string OtherChildCostsId = "296";
    public const string ClothingId = "15";
    public const string IncidentalsId = "297";
    public const string HouseholdRentalGoodsId = "299";
    public const string OtherHouseholdCostsId = "17";
    /// <summary>
    /// The texts "10" and "16" of CarPaymentsId and SecuredCreditorPaymentsId match the integers
    /// ExpenseType.VehiclePaymentId and ExpenseType.SecuredCreditorPaymentId, but comparing them
    /// needs a conversion between string and int.
    /// </summary>
    public const string CarPaymentsId = "10";
    public const string NonDividendCreditorPaymentsId = "298";
    public const string SecuredCreditorPaymentsId = "16";
    public const string ExcessiveCarCostsId = "300";
    public const string ExcessiveMedicalCostsId = "301";
    public const string PersonalAccidentInsuranceId = "302";
    public const string AlcoholId = "303";
    public const string PrivateEducationId = "304";
    public const string OtherId = "305";

    /// <summary>
    /// Integer ids for the three payment categories. ExpenseDetail holds a different set of
    /// integers under the same three names, so the two classes are not interchangeable.
    /// </summary>
    public static class ExpenseType
    {
        public const int MortgagePaymentId = 3;
        public const int VehiclePaymentId = 10;
        public const int SecuredCreditorPaymentId = 16;
    }

    public static class ExpenseDetail
    {
        public const int MortgagePaymentId = 49;
        public const int VehiclePaymentId = 50;
        public const int SecuredCreditorPaymentId = 36;
    }
}
