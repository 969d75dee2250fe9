/*
 * Computes income totals for the applicant, the spouse and both together, and scales an annual
 * total to a chosen frequency by dividing it by the integer value of that Frequency, falling back
 * to the form's UserFrequency. The per-frequency and joint methods are built on the annual ones,
 * so a change to which lists an annual total sums carries through to every method built on it. The
 * last method maps stored string ids from older records onto IncomeDetailType.
 */
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;

namespace Prilaren.Abstractions.Extensions.ApplicationForm;

public static class IncomeModelExtensions
{
    #region Person with Application
    
    /// <summary>
    /// Sums the applicant's own income list together with the debtor support list.
    /// </summary>
    public static double AnnualTotalIncomePersonal(this AppFormDataModel formData)
        => formData.Incomes.AnnualTotal() + formData.DebtorSupports.AnnualTotal();

    public static double AmountPerFrequencyIncomePersonal(this AppFormDataModel formData, Frequency? selectedFrequency = null)
        => formData.AnnualTotalIncomePersonal() / (int)(selectedFrequency ?? formData.UserFrequency);

    #endregion

    #region Partner (spouse)

    /// <summary>
    /// Mirrors the personal total, using the spouse income list and the partner support list.
    /// </summary>
    public static double AnnualTotalIncomeSpouse(this AppFormDataModel formData)
        => formData.SpouseIncomes.AnnualTotal() + formData.PartnerSupports.AnnualTotal();

    public static double AmountPerFrequencyIncomeSpouse(this AppFormDataModel formData, Frequency? selectedFrequency = null)
        => formData.AnnualTotalIncomeSpouse() / (int)(selectedFrequency ?? formData.UserFrequency);

    #endregion

    #region Join total for purpose of the Threshold criteria

    /// <summary>
    /// Sums only the applicant's Incomes list, leaving out debtor supports and everything on the
    /// spouse's side.
    /// </summary>
    public static double AnnualTotalThresholdIncome(this AppFormDataModel formData)
        => formData.Incomes.AnnualTotal();

    #endregion

    #region Joint calcs of income between the person with the ApplicationForm and their Partner (spouse)

    public static double AnnualTotalIncome(this AppFormDataModel formData)
        => formData.AnnualTotalIncomePersonal() + formData.AnnualTotalIncomeSpouse();

    public static double AmountPerFrequencyIncome(this AppFormDataModel formData, Frequency? selectedFrequency = null)
        => formData.AnnualTotalIncome() / (int)(selectedFrequency ?? formData.UserFrequency);

    #endregion

    #region Reset IncomeDetailType from obsolete property

    /// <summary>
    /// "2" and "9" both map to SoleTrader. Any other id, including null, falls through to
    /// OtherTaxable.
    /// </summary>
    [Obsolete("Use the IncomeDetailType property instead. Can't remove as DB holds old records serialized with this property")]
    public static IncomeDetailType GetIncomeDetailTypeFromObsoleteIdMapping(this IncomeModel income)
        => income.ClnFldIncLstId switch
        {
            "1" => IncomeDetailType.WagesJob1, 
            "2" => IncomeDetailType.SoleTrader, 
            "3" => IncomeDetailType.TaxableCentrelink, 
            "4" => IncomeDetailType.NonTaxableCentrelink, 
            "5" => IncomeDetailType.DividendsAndInterest, 
            "6" => IncomeDetailType.WagesJob2, 
            "7" => IncomeDetailType.ChildOrSpouseMaintenance, 
            "8" => IncomeDetailType.OtherTaxable, 
            "9" => IncomeDetailType.SoleTrader, 
            _ => IncomeDetailType.OtherTaxable,
        };

    #endregion
}
