/*
 * Row labels splitting household expenses into the total, the debtor's equal share and what the
 * debtor contributes.
 */
namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class ExpenseContributionDescription
{
    public const string Total = "Total Household expenses";
    public const string EqualShare = "Debtor's equal share of household expenses";
    public const string ContributionTowards = "Debtor's contribution towards household expenses";
}
