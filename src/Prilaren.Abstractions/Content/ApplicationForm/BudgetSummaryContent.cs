/*
 * Headings for the budget summary step, plus a summary title built from the user's chosen
 * frequency.
 */
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Forms;

namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class BudgetSummaryContent
{
    public const string YourIncome = "Your Income";
    public const string PartnerIncome = "Your Partner's Income";
    public const string LivingExpenses = "Your Living Expenses";
    public const string EstimatedExpenses = "Your Estimated Living Expenses (HEM)";
    public const string HouseholdExpenditureType = "How would you like to list your household expenses?";
    public const string HEMAmount = "Your Living Expenses (calculated based on HEM)";
    public const string AccommodationExpenses = "Your Accommodation Expenses";
    public const string OtherExpenses = "Your Additional Living Expenses";
    public const string OtherExpensesSelected = "Please select all additional living expenses you have";
    public const string YourSurplus = "Your Surplus";
    public const string YourHardshipPayment = "Your Hardship Payment (Monthly)";
    /// <summary>
    /// Fixed to a monthly period, unlike BudgetSummary, which follows UserFrequency.
    /// </summary>
    public const string ZALVOROBudgetSummary = "Monthly Budget Summary";

    public static string BudgetSummary(AppFormDataModel formData)
    {
        // Prefixes the GetDescription text of formData.UserFrequency, so this title changes with
        // the chosen frequency while ZALVOROBudgetSummary does not.
        return $"{formData.UserFrequency.GetDescription()} Budget Summary";
    }
}
