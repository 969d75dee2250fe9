/*
 * Filtering and totalling helpers for the unsecured debts used by the solution checks. Null flags
 * on a debt count as false, so a debt with no contingency answer is treated as non-contingent and
 * kept by ExcludeContingent. The sequence filters are lazy Where calls that run only when
 * enumerated.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Forms;

namespace Prilaren.Abstractions.Extensions.ApplicationForm;

public static class UnsecuredDebtsModelsExtensions
{
    public static Double UnsecuredDebtPercentageWithShortfall(this SecuredDebtsModel securedDebt, AppFormDataModel formData) 
    { 
        // Adds the form's total shortfall to the amount owing on every unsecured debt, with no
        // exclusions. It then passes this debt's own shortfall to DebtPercentage against that
        // total.
        return formData.UnsecuredDebts.TotalAmountOwing().AddShortfall(formData).DebtPercentage(securedDebt.GetShortfall(formData)); 
    }

    // securedDebt shortfall, plus totalunsecured.
    public static Double AddShortfall(this Double amountOwingTotal, AppFormDataModel formData)
    {
        return amountOwingTotal + formData.GetShortfallTotal();
    }

	public static bool IsContingent(this UnsecuredDebtsModel unsecuredDebt)
	{
        return unsecuredDebt.IsContingentDebt ?? false;
    }

    // Either contingent and excludeThreshold
    // OR not contingent and include
	public static bool IsExcludeThreshold(this UnsecuredDebtsModel unsecuredDebt)
	{
        // Only a contingent debt can be excluded from the threshold; a non-contingent debt returns
        // false whatever IsExcludeFromThreshold holds.
        var isContingent = unsecuredDebt.IsContingentDebt ?? false;
        if (isContingent)
        {
            return unsecuredDebt.IsExcludeFromThreshold ?? false;
        }
        
        return false;
    }

	public static bool IsReviveCreditor(this UnsecuredDebtsModel unsecuredDebt)
	{
        return unsecuredDebt.CreditorCntId.GetValueOrDefault() == ReviveConstants.ReviveSolutionsCntId;
    }

    public static IEnumerable<UnsecuredDebtsModel> ExcludeContingent(this IEnumerable<UnsecuredDebtsModel> unsecuredDebts)
    {
        return unsecuredDebts.Where(x => !x.IsContingent());
    }

    public static IEnumerable<UnsecuredDebtsModel> ExcludeThreshold(this IEnumerable<UnsecuredDebtsModel> unsecuredDebts)
    {
        return unsecuredDebts.Where(x => !x.IsExcludeThreshold());
    }

    /// <summary>
    /// This sequence overload shares its name with the single-debt check but keeps contingent
    /// debts, the opposite of ExcludeContingent.
    /// </summary>
    public static IEnumerable<UnsecuredDebtsModel> IsContingent(this IEnumerable<UnsecuredDebtsModel> unsecuredDebts)
    {
        return unsecuredDebts.Where(x => x.IsContingent());
    }

    public static IEnumerable<UnsecuredDebtsModel> ExcludeReviveCreditor(this IEnumerable<UnsecuredDebtsModel> unsecuredDebts)
    {
        return unsecuredDebts.Where(x => !x.IsReviveCreditor());
    }
}
