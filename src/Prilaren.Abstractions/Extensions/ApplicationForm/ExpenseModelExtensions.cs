/*
 * Computes annual and per-period household expense figures for an application form. The figures
 * come either from the entered ExpenseModel items or from an estimate built on the weekly HEM cost
 * plus accommodation expenses. Personal and spouse variants scale the accommodation or entered
 * amounts by formData.PersonalMultiplier or SpouseMultiplier. Methods that start from an annual
 * total get a per-period amount by dividing by the numeric value of the Frequency passed, or of
 * formData.UserFrequency when none is given.
 */
using Prilaren.Abstractions.Constants.ApplicationForm;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;

namespace Prilaren.Abstractions.Extensions.ApplicationForm;

public static class ExpenseModelExtensions
{
    // Personal
    public static double AnnualTotalPersonal(this ExpenseModel expense, AppFormDataModel formData) => formData.PersonalMultiplier * expense.AnnualTotal();
    /// <summary>
    /// The multiplier is applied once to the summed annual total of all items, not item by item.
    /// </summary>
    public static double AnnualTotalPersonal(this IEnumerable<ExpenseModel> expenses, AppFormDataModel formData) => formData.PersonalMultiplier * expenses.AnnualTotal();
    /// <summary>
    /// A null selectedFrequency falls back to the form's UserFrequency.
    /// </summary>
    public static double AmountPerFrequencyPersonal(this ExpenseModel expense, AppFormDataModel formData, Frequency? selectedFrequency = null) => formData.PersonalMultiplier * expense.AmountPerFrequency(selectedFrequency ?? formData.UserFrequency);
    public static double AmountPerFrequencyPersonal(this IEnumerable<ExpenseModel> expenses, AppFormDataModel formData, Frequency? selectedFrequency = null) => formData.PersonalMultiplier * expenses.AmountPerFrequency(selectedFrequency ?? formData.UserFrequency);

    // Spouse
    public static double AnnualTotalSpouse(this ExpenseModel expense, AppFormDataModel formData) => formData.SpouseMultiplier * expense.AnnualTotal();
    /// <summary>
    /// Same calculation as the personal version, scaled by SpouseMultiplier instead.
    /// </summary>
    public static double AnnualTotalSpouse(this IEnumerable<ExpenseModel> expenses, AppFormDataModel formData) => formData.SpouseMultiplier * expenses.AnnualTotal();
    public static double AmountPerFrequencySpouse(this ExpenseModel expense, AppFormDataModel formData, Frequency? selectedFrequency = null) => formData.SpouseMultiplier * expense.AmountPerFrequency(selectedFrequency ?? formData.UserFrequency);
    public static double AmountPerFrequencySpouse(this IEnumerable<ExpenseModel> expenses, AppFormDataModel formData, Frequency? selectedFrequency = null) => formData.SpouseMultiplier * expenses.AmountPerFrequency(selectedFrequency ?? formData.UserFrequency);

    // Estimated Expenses Amounts
    public static double AnnualTotalHEM(this AppFormDataModel formData) => formData.WeeklyLivingCostHEM * 52;
    /// <summary>
    /// The weekly HEM figure is annualised with 52 weeks. Example: 400 × 52 = 20800, and with a
    /// Frequency whose numeric value is 4 the result is 20800 / 4 = 5200. Because this is double
    /// division, a Frequency valued 0 gives infinity rather than an exception.
    /// </summary>
    public static double AmountPerFrequencyHEM(this AppFormDataModel formData, Frequency? selectedFrequency = null) => AnnualTotalHEM(formData) / (double)(selectedFrequency ?? formData.UserFrequency);

    /// <summary>
    /// Only expenses for which IsAccommodationExpense is true are added on top of the HEM estimate.
    /// All other entered expenses are left out.
    /// </summary>
    public static double AnnualTotalEstimatedExpenses(this AppFormDataModel formData) => AnnualTotalHEM(formData) + formData.Expenses.Where(x => x.IsAccommodationExpense()).AnnualTotal();
    public static double AmountPerFrequencyEstimatedExpenses(this AppFormDataModel formData, Frequency? selectedFrequency = null) => AnnualTotalEstimatedExpenses(formData) / (double)(selectedFrequency ?? formData.UserFrequency);

    /// <summary>
    /// Only the accommodation part is scaled; HEM is added in full. Example: HEM 20800,
    /// accommodation 10000, multiplier 0.5 gives 20800 + 5000 = 25800.
    /// </summary>
    public static double AnnualTotalEstimatedExpensesPersonal(this AppFormDataModel formData) => AnnualTotalHEM(formData) + (formData.PersonalMultiplier * formData.Expenses.Where(x => x.IsAccommodationExpense()).AnnualTotal());
    public static double AmountPerFrequencyEstimatedExpensesPersonal(this AppFormDataModel formData, Frequency? selectedFrequency = null) => AnnualTotalEstimatedExpensesPersonal(formData) / (double)(selectedFrequency ?? formData.UserFrequency);

    // Living Expenses
    public static double AnnualTotalLivingExpenses(this AppFormDataModel formData) => Math.Max(formData.Expenses.AnnualTotal(), AnnualTotalEstimatedExpenses(formData));

    /// <summary>
    /// The annual figure is the larger of the entered expenses and the estimate. Example: entered
    /// 18000 against an estimate of 20800 + 6000 = 26800 uses 26800.
    /// </summary>
    public static double AmountPerFrequencyLivingExpenses(this AppFormDataModel formData, Frequency? frequency = null) => AnnualTotalLivingExpenses(formData) / (double)(frequency ?? formData.UserFrequency);

    /// <summary>
    /// Unlike the combined figure, this uses only the entered expenses scaled by
    /// PersonalMultiplier, with no comparison against the estimate.
    /// </summary>
    public static double AmountPerFrequencyLivingExpensesPersonal(this AppFormDataModel formData, Frequency? frequency = null) => formData.Expenses.AnnualTotalPersonal(formData) / (double)(frequency ?? formData.UserFrequency);

    // Living Expenses ZALVORO
    public static double AnnualTotalLivingExpensesZALVOROPersonal(this AppFormDataModel formData) => AnnualTotalHEM(formData) + (formData.PersonalMultiplier * (formData.Expenses.Where(x => x.IsAccommodationExpense()).AnnualTotal() + formData.AbnormalExpenses.Where(x => x.IsExtraordinaryExpense).AnnualTotal()));

    /// <summary>
    /// The multiplier scales accommodation expenses plus abnormal expenses flagged
    /// IsExtraordinaryExpense, and HEM is added unscaled on top.
    /// </summary>
    public static double AmountPerFrequencyLivingExpensesZALVOROPersonal(this AppFormDataModel formData, Frequency? selectedFrequency = null) => AnnualTotalLivingExpensesZALVOROPersonal(formData) / (double)(selectedFrequency ?? formData.UserFrequency);

    /// <summary>
    /// The spouse figure leaves out HEM entirely, so only the scaled accommodation and
    /// extraordinary amounts are counted.
    /// </summary>
    public static double AnnualTotalLivingExpensesZALVOROSpouse(this AppFormDataModel formData) => formData.SpouseMultiplier * (formData.Expenses.Where(x => x.IsAccommodationExpense()).AnnualTotal() + formData.AbnormalExpenses.Where(x => x.IsExtraordinaryExpense).AnnualTotal());

    public static double AmountPerFrequencyLivingExpensesZALVOROSpouse(this AppFormDataModel formData, Frequency? selectedFrequency = null) => AnnualTotalLivingExpensesZALVOROSpouse(formData) / (double)(selectedFrequency ?? formData.UserFrequency);
}
