/*
 * How the debtor's expenses are shared; TotalHouseholdExpenses is 0 and so the default.
 */
namespace Prilaren.Abstractions.Forms;

public enum ExpenseContribution : byte
{
    TotalHouseholdExpenses = 0,
    DebtorsEqualShare = 1,
    DebtorsContributionTowards = 2,
    NotSpecified = 3,
    Increase = 4,
    Decrease = 5,
}
