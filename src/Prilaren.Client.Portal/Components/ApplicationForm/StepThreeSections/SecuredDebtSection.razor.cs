/*
 * Blazor code-behind for one secured-debt entry in step three of the application form. It hands
 * itself to the parent through RegisterSecuredDebt on initialization and UnregisterSecuredDebt on
 * dispose, so the parent can call ValidateSecuredDebt and TriggerValidationReload on each live
 * section. Priority changes and removal change the shared FormData and then ask FormLayout to
 * re-render.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Validators.ApplicationForm;
using Prilaren.Client.Portal.Components.Verification;
using Prilaren.Client.Portal.FormViewModels;
using Prilaren.Client.Portal.Layouts;
using Microsoft.AspNetCore.Components;

namespace Prilaren.Client.Portal.Components.ApplicationForm.StepThreeSections;

public partial class SecuredDebtSection : BaseStepThreeSections
{
    private FluentValidator<SecuredDebtValidator>? SecuredDebtValidator { get; set; }

    private FluentValidator<ZALVOROSecuredDebtValidator>? ZALVOROSecuredDebtValidator { get; set; }

    private FluentValidator<AdminSecuredDebtValidator>? AdminSecuredDebtValidator { get; set; }

    private CustomExpansionPanel<Guid>? SecuredDebtExpansionPanel { get; set; }

    [Parameter]
    public required Prilaren.Abstractions.AppFormModels.SecuredDebtsModel SecuredDebt { get; set; }

    [Parameter]
    public EventCallback TriggerValidationCallback { get; set; }

    [Parameter]
    public Action<SecuredDebtSection>? RegisterSecuredDebt { get; set; }

    [Parameter]
    public Action<SecuredDebtSection>? UnregisterSecuredDebt { get; set; }
    
    [Parameter]
    public int Index { get; set; }

    protected override void OnInitialized()
    {
        RegisterSecuredDebt?.Invoke(this);
    }


    /// <summary>
    /// Unregisters only when disposing, matching the registration made in OnInitialized.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
            UnregisterSecuredDebt?.Invoke(this);
    }

    private Task UpdatePriority(bool shouldIncreasePriority)
    {
        // A smaller number means a higher priority, so raising the priority subtracts one: a debt
        // at priority 3 moves to 2.
        var newPriority = SecuredDebt.Priority + (shouldIncreasePriority ? -1 : 1);
        
        SecuredDebt.UpdatePriority(FormData, newPriority);

        FormLayout.NotifyStateHasChanged();
        
        return Task.CompletedTask;
    }

    public async Task TriggerValidationReload()
    {
        await TriggerValidationCallback.InvokeAsync();

        // Assumes the expansion panel reference has been captured by rendering before the parent
        // calls this.
        await SecuredDebtExpansionPanel!.ClearValidationMessage();
    }

    public bool ValidateSecuredDebt()
    {
        // The STHA check comes first, so it takes precedence even for admins; only then does admin
        // status pick the admin validator over the default one.
        if (FormData.DefaultSolution == ReviveSuggestion.STHA)
            return ZALVOROSecuredDebtValidator!.Validate();

        if (IsAdmin)
            return AdminSecuredDebtValidator!.Validate();

        return SecuredDebtValidator!.Validate();
    }

    public ReferenceName SetSecuredReferenceBoxName()
    {
        // A Secured_Deferred debt maps to secured_debts__, Secured_Current to
        // secured_debts_current, and every other nature to secured_debts.
        return SecuredDebt.NatureOfDebt switch
        {
            NatureOfDebt.Secured_Deferred => ReferenceName.secured_debts__,
            NatureOfDebt.Secured_Current => ReferenceName.secured_debts_current,
            _ => ReferenceName.secured_debts
        };
    }

    private void ReallocateShortfall()
    {
        SecuredDebt.IsShortfallReallocated = !SecuredDebt.IsShortfallReallocated;
    }

    private async Task RemoveSecuredDebtAsync()
    {
        // Confirmation is asked only when the debt holds data; an empty entry is removed straight
        // away.
        if (BaseApplicationFormPages.IsSecuredDebtNotEmpty(SecuredDebt))
        {
            var answer = await Services.App.AskYesNoQuestion("Please Confirm",
                "Are you sure you want to remove this secured debt? It will clear any related fields.", "Remove",
                "Cancel");

            if (!answer)
                return;
        }

        if (IsCompliance())
        {
            // Clears the server-side compliance checks for this debt's id, then drops the matching
            // local verification ticks.
            await Services.ComplianceClient.RemoveEntitiesComplianceChecks(new ComplianceVerificationDto()
            {
                ItemName = default,
                LinkedEntityId = SecuredDebt.Id,
                Status = VerificationStatus.Pending
            });

            ApplicationFormSource.VerificationTicks.RemoveWhere(x => x.LinkedEntityId == SecuredDebt.Id);
        }

        FormData.SecuredDebts.Remove(SecuredDebt);
        // Runs after the removal so the priorities are renumbered without this debt.
        SecuredDebt.LinkedAssetId.ReorderPriorities(FormData);

        TriggerProgressUpdate(ProgressAppForm.AssetsDebts);

        FormLayout.NotifyStateHasChanged();
    }
}
