/*
 * Code-behind for one unsecured debt entry in step three of the application form. It registers
 * with the step-three parent on initialization and unregisters on disposal. Field locking goes
 * through IsFieldDisabled, which leaves only the amount owing editable for a Revive creditor and
 * otherwise defers to SetPermissions. Changing the nature of debt fills or clears the creditor
 * fields, and removing an entry also drops its compliance checks when compliance applies.
 */
using System.ComponentModel;
using Prilaren.Abstractions;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Constants.ApplicationForm;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Validators.ApplicationForm;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.FormViewModels;
using Microsoft.AspNetCore.Components;

namespace Prilaren.Client.Portal.Components.ApplicationForm.StepThreeSections;

public partial class UnsecuredDebtSection : BaseStepThreeSections
{
    [Parameter] public required UnsecuredDebtsModel UnsecuredDebt { get; set; }

    public EventCallback<UnsecuredDebtsModel> UnsecuredDebtChanged { get; set; }

    public FluentValidator<UnsecuredDebtsModelValidator> UnsecuredDebtValidator { get; set; }
    public FluentValidator<AdminUnsecuredDebtsModelValidator> AdminUnsecuredDebtValidator { get; set; }
    public FluentValidator<ZALVOROUnsecuredDebtValidator> ZALVOROUnsecuredDebtValidator { get; set; }

    CustomExpansionPanel<Guid> UnsecuredDebtExpansionPanel { get; set; }

    async Task TriggerValidationReload()
    {
        // Waits 20 ms before clearing the expansion panel's validation messages.
        await Task.Delay(20);

        await UnsecuredDebtExpansionPanel.ClearValidationMessage();
    }
    bool IsReviveCreditor => UnsecuredDebt.IsReviveCreditor();

    bool IsFieldDisabled(ComplianceItem itemName, Guid? linkedEntityId = null)
    {
        // For a Revive creditor this overrides permissions, so even a permitted user cannot edit
        // any other item.
        if (IsReviveCreditor && itemName != ComplianceItem.UnsecuredAmountOwing)
        {
            return true;
        }

        return SetPermissions(itemName, linkedEntityId);
    }

    public override async Task ValidateComponent()
    {
        // Revive creditor entries skip validation, so OnValidationRequest is never raised for
        // them.
        if (IsReviveCreditor)
        {
            return;
        }

        // The STHA solution uses its own validator whether or not the user is an admin; for any
        // other solution, for example with IsAdmin false, UnsecuredDebtValidator runs.
        var valid = FormData.DefaultSolution switch
        {
            ReviveSuggestion.STHA => ZALVOROUnsecuredDebtValidator.Validate(),
            _ => IsAdmin ? AdminUnsecuredDebtValidator.Validate() : UnsecuredDebtValidator.Validate()
        };

        if (!valid)
        {
            await OnValidationRequest.InvokeAsync();
        }
    }

    async Task UpdateNatureOfDebt(NatureOfDebt value)
    {
        // Re-selecting the current nature does nothing, so the creditor fields are not reset and
        // no re-render happens.
        if (UnsecuredDebt.NatureOfDebt != value)
        {
            if (value == NatureOfDebt.TaxDebt)
            {
                await UpdateTaxDebtCreditorInformation();
            }
            else if (UnsecuredDebt.NatureOfDebt == NatureOfDebt.TaxDebt)
            {
                UnsecuredDebt.CreditorName = null;
                UnsecuredDebt.CreditorCntId = null;
            }

            UnsecuredDebt.NatureOfDebt = value;

            StepThreeParent.NotifyStateHasChanged();
        }
    }

    async Task UpdateTaxDebtCreditorInformation()
    {
        UnsecuredDebt.CreditorName = "AUSTRALIAN TAXATION OFFICE";

        var creditor = ApplicationFormSource.DaCreditorsRegister.FirstOrDefault(x => x.DisplayName == "AUSTRALIAN TAXATION OFFICE");

        // With no matching register entry, the name is still set but CreditorCntId keeps its
        // previous value.
        if (creditor is not null)
        {
            UnsecuredDebt.CreditorCntId = creditor.CreditorCntId;
        }

        // Under STHA the creditors are reassigned as for an informal agreement and the user is
        // told tax debts cannot be included.
        if (FormData.DefaultSolution == ReviveSuggestion.STHA)
        {
            Abstractions.Constants.ApplicationForm.ApplicationFormExtensions.UpdateUnsecuredCreditorsBasedOnSolution(FormData, ReviveSuggestion.InformalAgreement, ApplicationFormSource.DaCreditorsRegister, ApplicationFormSource.InformalCreditorsRegister);

            await Services.App.DisplayMessage(
                "Unfortunately, tax debts, centrelink debts and other government debts cannot be included in a Temporary Hardship Plan. We suggest you contact us to explore alternative debt solutions.",
                OkayLevel.OK);
        }
    }

    public async Task RemoveUnsecuredDebt()
    {
        // The last remaining debt is never removed, but the update trigger below still fires.
        if (FormData.UnsecuredDebts.Count > 1)
        {
            if (IsCompliance())
            {
                // Only the linked entity id is set, so the request targets every check for this
                // debt.
                var request = new ComplianceVerificationDto
                {
                    ItemName = default,
                    LinkedEntityId = UnsecuredDebt.Id,
                    Status = default
                };
                
                await Services.ComplianceClient.RemoveEntitiesComplianceChecks(request);

                // Local ticks are pruned after the server call so they match the removed checks.
                ApplicationFormSource.VerificationTicks.RemoveWhere(item => item.LinkedEntityId == UnsecuredDebt.Id);
            }

            FormData.UnsecuredDebts.Remove(UnsecuredDebt);

            FormLayout.NotifyStateHasChanged();
        }

        StepThreeParent.DirectNotifyUpdateTrigger(ProgressAppForm.UnsecuredDebts);
    }

    protected override void OnInitialized()
    {
        StepThreeParent?.RegisterUnsecuredDebt(this);
    }

    protected override void Dispose(bool disposing)
    {
        StepThreeParent?.UnregisterUnsecuredDebt(this);
    }

    public ReferenceName SetReferenceBoxName()
    {
        // For example, TaxDebt gives UnsecuredDebtTaxDebt; any nature other than credit providers
        // or tax debt falls back to UnsecuredDebtType.
        return UnsecuredDebt.NatureOfDebt switch
        {
            NatureOfDebt.CreditProviders => ReferenceName.UnsecuredDebtCreditProvider,
            NatureOfDebt.TaxDebt => ReferenceName.UnsecuredDebtTaxDebt,
            _ => ReferenceName.UnsecuredDebtType,
        };
    }
}
