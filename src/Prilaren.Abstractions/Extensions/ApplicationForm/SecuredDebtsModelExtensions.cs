/*
 * Values secured debts against their linked assets and keeps per-asset debt priorities numbered 1
 * to n. Debts that point at the same LinkedAssetId form a group: the asset value is used up in
 * Priority order to work out each debt's shortfall. Because of that, ReorderPriorities and
 * UpdatePriority must keep each group's priorities contiguous for shortfalls and new-debt
 * positions to come out right.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Forms;

namespace Prilaren.Abstractions.Extensions.ApplicationForm;

public static class SecuredDebtsModelExtensions
{
    /// <summary>
    /// A debt that is not joint, or whose IsJoint is null, counts as fully owned. A joint debt with
    /// no percentage is treated as 100.
    /// </summary>
    public static double RatioOwned(this SecuredDebtsModel securedDebt)
        => securedDebt.IsJoint == true ? (securedDebt.PercentageOwned ?? 100) / 100 : 1;


    /// <summary>
    /// The current residence id is checked first, then the previous residence id, then AssetsOwned.
    /// An id that matches none of them gives 0.
    /// </summary>
    public static double GetAssetValue(this SecuredDebtsModel securedDebt, AppFormDataModel formData)
    {
        var id = securedDebt.LinkedAssetId;
        if (id == formData.CurrentResidenceId)
        {
            return formData.CurrentResidence.AssetValue ?? 0;
        }
        if (id == formData.PreviousResidenceId)
        {
            return formData.PreviousResidence.AssetValue ?? 0;
        }
        else
        {
            return formData.AssetsOwned.FirstOrDefault(x => x.Id == id)?.GetAssetValue() ?? 0;
        }
    }
    public static double GetTotalMortgages(this AppFormDataModel formData)
        => formData.SecuredDebts
            .Where(x => x.NatureOfDebt == NatureOfDebt.HouseMortgage)
            .Sum(x => x.AmountOwing ?? 0);


    /// <summary>
    /// Every debt on the same asset draws on the asset value in Priority order. For example, an
    /// asset worth 300 with debts of 250 (priority 1) and 100 (priority 2) leaves 50 after the
    /// first debt, so the second debt has a shortfall of 50. A debt that is not found in the list
    /// gives 0.
    /// </summary>
    public static double GetShortfall(this SecuredDebtsModel securedDebt, AppFormDataModel formData)
    {
        var assetValue = securedDebt.GetAssetValue(formData);
        foreach (var debt in formData.SecuredDebts.Where(x => x.LinkedAssetId == securedDebt.LinkedAssetId).OrderBy(x => x.Priority))
        {
            double amountOwing = debt.AmountOwing ?? 0;
            double shortfall = Math.Max(0, amountOwing - assetValue);
            assetValue = Math.Max(0, assetValue - amountOwing);

            if (securedDebt == debt)
            {
                return shortfall;
            }
        }

        return 0;
    }
    /// <summary>
    /// Gives this debt's share of all debt on its asset, so 100 out of a total of 400 gives 0.25. A
    /// zero total divides by 1 instead of 0.
    /// </summary>
    public static double GetDebtPercentageSecuredAsset(this SecuredDebtsModel securedDebt, AppFormDataModel formData)
    {
        var assetDebt = GetTotalAmountOwing(securedDebt, formData);
        return (securedDebt.AmountOwing ?? 0) / (assetDebt == 0 ? 1 : assetDebt);
    }

    private static double GetTotalAmountOwing(this SecuredDebtsModel securedDebt, AppFormDataModel formData)
        => formData.SecuredDebts
            .Where(x => x.LinkedAssetId == securedDebt.LinkedAssetId)
            .Sum(x => x.AmountOwing ?? 0);

    /// <summary>
    /// Only shortfalls that are flagged as reallocated are counted here. GetSecuredDebtsShortfall
    /// counts every debt.
    /// </summary>
    public static double GetShortfallTotal(this AppFormDataModel formData)
        => formData.SecuredDebts
            .Where(x => x.IsUnsecuredShortfall(formData))
            .Sum(x => x.GetShortfall(formData));

    public static double GetSecuredDebtsShortfall(this AppFormDataModel formData)
        => formData.SecuredDebts.Sum(x => x.GetShortfall(formData));

    public static bool IsUnsecuredShortfall(this SecuredDebtsModel securedDebt, AppFormDataModel formData)
        => securedDebt.IsShortfallReallocated && securedDebt.GetShortfall(formData) > 0;

    /// <summary>
    /// Returns the next free priority, so a newly added debt goes last in its asset's group.
    /// </summary>
    public static int AddPriority(this Guid assetId, AppFormDataModel formData)
        => formData.SecuredDebts.Where(x => x.LinkedAssetId == assetId).Count() + 1;

    public static void UpdatePriority(this SecuredDebtsModel selectedSecuredDebt, AppFormDataModel formData,
        int newPriority)
    {
        // Renumbers the group first so the shifting below works on gap-free priorities.
        ReorderPriorities(selectedSecuredDebt.LinkedAssetId, formData);

        var debts = formData.SecuredDebts
            .Where(x => x.LinkedAssetId == selectedSecuredDebt.LinkedAssetId)
            .OrderBy(x => x.Priority);

        // Clamps the target to the range 1 to the group size. An empty group clamps to 1.
        newPriority = Math.Max(1, Math.Min(newPriority, debts.Count()));

        var debtToUpdate = debts.FirstOrDefault(x => x.Id == selectedSecuredDebt.Id);
        if (debtToUpdate != null)
        {
            var oldPriority = debtToUpdate.Priority;
            if (newPriority == oldPriority) return;

            // Moving a debt from 1 to 3 in a group of 1, 2, 3 shifts the debts at 2 and 3 down to
            // 1 and 2, and the moved debt then takes 3.
            if (newPriority > oldPriority)
            {
                foreach (var debt in debts)
                {
                    if (debt.Priority > oldPriority && debt.Priority <= newPriority)
                        debt.Priority -= 1;
                }
            }
            else if (newPriority < oldPriority)
            {
                foreach (var debt in debts)
                {
                    if (debt.Priority < oldPriority && debt.Priority >= newPriority)
                        debt.Priority += 1;
                }
            }

            debtToUpdate.Priority = newPriority;
        }
    }
    /// <summary>
    /// OrderBy is stable, so debts that share a priority keep their list order when they are
    /// renumbered.
    /// </summary>
    public static void ReorderPriorities(this Guid assetId, AppFormDataModel formData)
    {
        var debts = formData.SecuredDebts
            .Where(x => x.LinkedAssetId == assetId)
            .OrderBy(x => x.Priority);

        var newPriority = 1;
        foreach (var debt in debts)
        {
            debt.Priority = newPriority++;
        }
    }

    /// <summary>
    /// Index 0 gives no number, and index 1 gives "Secured Debt 2". The nature of the debt is
    /// appended unless it is None.
    /// </summary>
    public static string GetDescription(this SecuredDebtsModel securedDebtModel, int index)
        => $"Secured Debt {(index > 0 ? (object)(index + 1) : string.Empty)}" + (securedDebtModel.NatureOfDebt == NatureOfDebt.None ? string.Empty : " - " + securedDebtModel.NatureOfDebt.GetDescription());
}
