/*
 * Display texts for the income sources on the form, plus string ids for six of them.
 */
namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class IncomeSources
{
    /// <summary>
    /// The employment and second job labels state that the figure is after tax, while the
    /// Centrelink labels split taxable from non-taxable income.
    /// </summary>
    public const string Employment = "Income from Employment (After Tax)";
    public const string AdditionalEmployment = "Income from additional Employment (After Tax)";
    public const string SelfEmployment = "Income from Self Employment";
    public const string GovernmentSupport = "Government Support";
    public const string CentrelinkBenefits = "Taxable Centrelink Benefits";
    public const string TaxableCentrelink = "Taxable Centrelink Income";
    public const string NonTaxableCentrelink = "Non-Taxable Centrelink Income";
    public const string AllowancesSalarySacrificeFringe = "Allowances / Salary Sacrifice / Fringe Benefits";
    public const string RentalIncome = "Rental Income";
    public const string ChildSupport = "Child Support";
    public const string Investment = "Investment Income";
    public const string SecondJob = "Second Job Income (After Tax)";
    public const string Other = "Other Income";
    public const string DebtorSupport = "Debtor Support";
    public const string BusinessSelfEmployment = "Net Business / Self Employment Income";

    // ids
    public const string AdditionalEmploymentId = "10";
    /// <summary>
    /// Ids are strings, so they match only the exact text: "11" equals TaxableCentrelinkId but
    /// "011" does not. They run 10 to 14, then 16, with nothing here for 15.
    /// </summary>
    public const string TaxableCentrelinkId = "11";
    public const string NonTaxableCentrelinkId = "12";
    public const string AllowancesSalarySacrificeFringeId = "13";
    public const string RentalIncomeId = "14";
    public const string DebtorSupportId = "16";
}
