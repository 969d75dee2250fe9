/*
 * Shared base for the step-three sections. It links assets to secured debts, picks a secured-debt
 * validator, records hardship on FormData, and toggles per-field info flags chosen by an integer
 * triple. StepThreeParent is cascaded from the enclosing StepThree component. InfoExpand routes a
 * triple to one of the private toggle helpers, and the vehicle flags are shared by secured debts
 * and assets.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Prilaren.Abstractions;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Validators.ApplicationForm;
using Prilaren.Abstractions.Web;
using Prilaren.Client.Portal.Controls;
using Prilaren.Client.Portal.Layouts;
using Microsoft.AspNetCore.Components;

namespace Prilaren.Client.Portal.Components.ApplicationForm.StepThreeSections;

public class BaseStepThreeSections: BaseApplicationFormPages
{
    [CascadingParameter]
    public StepThree StepThreeParent { get; set; } = null!;
    
    public bool SecuredDebtInfo { get; set; }
    
    /// <summary>
    /// Sets StepsIsContactedMajorCreditor to true when the debt is marked as hardship and never
    /// sets it back to false. A debt of any other type is ignored.
    /// </summary>
    protected Task SelectHardship<T>(T debt)
    {
        if (typeof(SecuredDebtsModel).IsAssignableFrom(typeof(T)) && debt is SecuredDebtsModel secDebt)
        {
            if (secDebt.IsHardship == true)
            {
                FormData.StepsIsContactedMajorCreditor = true;
            }
        }

        if (typeof(UnsecuredDebtsModel).IsAssignableFrom(typeof(T)) && debt is UnsecuredDebtsModel unsecDebt)
        {
            if (unsecDebt.IsHardship == true)
            {
                FormData.StepsIsContactedMajorCreditor = true;
            }
        }
        
        return Task.CompletedTask;
    }

    /// <summary>
    /// Several asset types share one debt nature. For example, PersonalItems and HouseholdEffects
    /// both map to Furniture, and unlisted types such as Property map to None.
    /// </summary>
    protected static NatureOfDebt ConvertAssetToDebtType(AssetType assetType)
    {
        return assetType switch
        {
            AssetType.HouseholdEffects => NatureOfDebt.Furniture,
            AssetType.Superannuation => NatureOfDebt.Superannuation,
            AssetType.PersonalItems => NatureOfDebt.Furniture,
            AssetType.MotorVehicle => NatureOfDebt.MotorVehicleSecurity,
            _ => NatureOfDebt.None
        };
    }

    /// <summary>
    /// Adds a linked debt only when value is true and none exists. It removes linked debts only
    /// when value is false and some exist, returning the removal's result. A null value or an
    /// already-matching state returns true with no change. For example, an asset that already has a
    /// debt and receives true gets no second debt.
    /// </summary>
    protected async Task<bool> HandleSecuredDebtUpdateAsync(Guid assetId, bool? value, NatureOfDebt natureOfDebt = NatureOfDebt.None)
    {
        var isSecuredApplied = FormData.SecuredDebts.Any(x => x.LinkedAssetId == assetId);
            
        if (value == true && !isSecuredApplied)
        {
            AddSecuredDebt(assetId, natureOfDebt);
        }
        else if (value == false && isSecuredApplied)
        {
            return await RemoveAllLinkedSecuredDebtsAsync(assetId);
        }

        return true;
    }

    /// <summary>
    /// Item3 selects the list: 1 for secured debts, 2 for unsecured debts, 3 for assets. Any other
    /// value does nothing. Item2 is the index into that list and Item1 the flag to flip.
    /// </summary>
    protected Task InfoExpand((int, int, int) retrieve)
    {
        switch (retrieve.Item3)
        {
            case 1:
                ToggleSecuredDebtInfo(retrieve);
                break;
            case 2:
                ToggleUnsecuredDebtInfo(retrieve);
                break;
            case 3:
                ToggleAssetInfo(retrieve);
                break;
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// Rule sets are chosen in a fixed order: ZALVORO first, then compliance, then the default. A ZALVORO
    /// form therefore uses the ZALVORO rules even in compliance mode.
    /// </summary>
    protected bool ValidateSecuredDebt(SecuredDebtsModel securedDebt)
    {
        if (FormData.DefaultSolution == ReviveSuggestion.STHA)
            return new ZALVOROSecuredDebtValidator().Validate(securedDebt).IsValid;
        if (IsCompliance())
            return new AdminSecuredDebtValidator().Validate(securedDebt).IsValid;

        return new SecuredDebtValidator().Validate(securedDebt).IsValid;
    }

    /// <summary>
    /// Item1 7 toggles the section-wide SecuredDebtInfo whatever the index. An out-of-range Item2
    /// yields null, so no per-debt flag changes. Item1 1 to 3 flip the account, joint and hardship
    /// flags, and 4 to 6 go to the vehicle. For example, (5, 0, 1) flips MakeInfo on the first
    /// secured debt's vehicle.
    /// </summary>
    private void ToggleSecuredDebtInfo((int,int,int) retrieve)
    {
        if (retrieve.Item1 == 7)
        {
            SecuredDebtInfo = !SecuredDebtInfo;
        }

        var secDebt = FormData.SecuredDebts.ElementAtOrDefault(retrieve.Item2);
        if (secDebt != null)
        {
            if (retrieve.Item1 == 1)
            {
                secDebt.AccountNumberInfo = !secDebt.AccountNumberInfo;
            } else if (retrieve.Item1 == 2)
            {
                secDebt.JointDebtInfo = !secDebt.JointDebtInfo;
            } else if (retrieve.Item1 == 3)
            {
                secDebt.HardshipInfo = !secDebt.HardshipInfo;
            }
            
            ToggleVehicleInfo(secDebt.VehicleDescription, retrieve.Item1);
        }
            
    }
    
    private void ToggleUnsecuredDebtInfo((int,int,int) retrieve)
    {
        var unsDebt = FormData.UnsecuredDebts.ElementAtOrDefault(retrieve.Item2);
        if (unsDebt != null)
        {
            if (retrieve.Item1 == 1)
            {
                unsDebt.AccountNumberInfo = !unsDebt.AccountNumberInfo;
            } else if (retrieve.Item1 == 2)
            {
                unsDebt.JointDebtInfo = !unsDebt.JointDebtInfo;
            } else if (retrieve.Item1 == 3)
            {
                unsDebt.HardshipInfo = !unsDebt.HardshipInfo;
            }
        }
    }

    /// <summary>
    /// Assets have only vehicle flags, so Item1 values other than 4 to 6 change nothing. A missing
    /// asset passes a null vehicle through.
    /// </summary>
    private void ToggleAssetInfo((int, int, int) retrieve)
    {
        var asset = FormData.AssetsOwned.ElementAtOrDefault(retrieve.Item2);
        ToggleVehicleInfo(asset?.VehicleDescription, retrieve.Item1);
    }

    /// <summary>
    /// A null vehicle is ignored. Info 4 flips year, 5 flips make and 6 flips model, and any other
    /// value changes nothing.
    /// </summary>
    private static void ToggleVehicleInfo(VehicleDescription? vehicle, int info)
    {
        if (vehicle == null)
        {
            return;
        }

        if (info == 4)
        {
            vehicle.YearInfo = !vehicle.YearInfo;
        }
        else if (info == 5)
        {
            vehicle.MakeInfo = !vehicle.MakeInfo;
        }
        else if (info == 6)
        {
            vehicle.ModelInfo = !vehicle.ModelInfo;
        }
    }

    protected override System.Collections.Generic.Dictionary<ProgressAppForm,System.Func<bool>> ValidationMethods { get; set; } = new();
}
