namespace Prilaren.Abstractions.Forms;

/// <summary>
/// There is no zero member. Each value names a combined group of income kinds, as the notes on the
/// members say.
/// </summary>
public enum IncomeType
{
    // We combine the wages with this for the forms
    Wages = 1, // Main Wages (First job)
    OvertimeAndBenefits = 2, // Allowances/Overtime plus Trust Income
    TaxableCentrelink = 3,
    NonTaxableCentrelink = 4,
    Investment = 5, // Interest/Dividend/Net Rental
    SecondJob = 6,
    ChildOrSpouseMaintenance = 7,
    Other = 8, // Other Taxable plus Business Income
}
