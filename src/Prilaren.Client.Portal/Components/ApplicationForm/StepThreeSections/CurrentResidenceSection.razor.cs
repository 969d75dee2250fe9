using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Forms;
using Prilaren.Client.Portal.Components.Verification;
using Prilaren.Client.Portal.FormViewModels;
using FluentValidation;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Prilaren.Client.Portal.Components.ApplicationForm.StepThreeSections;

public partial class CurrentResidenceSection : BaseStepThreeSections
{
    [CascadingParameter]
    public AssetsOwnedSection Parent { get; set; }

    public FluentValidator<CurrentResidenceOwnedValidator>? CurrentResidenceValidator { get; set; }
    private CustomExpansionPanel<Guid>? ResidenceOwnedExpansionPanel { get; set; }

    private readonly List<SecuredDebtSection> _securedDebtSections = [];

    private IEnumerable<Guid> SelectedSecuredDebts { get; set; } = [];

    protected override void OnInitialized()
    {
        // The residence needs a fixed id before the loop below, because secured debts are matched
        // to it by LinkedAssetId; an existing id is kept so earlier links still match.
        if (FormData.CurrentResidenceId == Guid.Empty)
        {
            FormData.CurrentResidenceId = Guid.NewGuid();
        }

        // Only debts linked to the current residence that fail ValidateSecuredDebt are collected,
        // and their ids become SelectedSecuredDebts.
        var securedDebtsToUnselect = new List<Guid>();
        
        foreach (var securedDebt in FormData.SecuredDebts)
        {
            if (securedDebt.LinkedAssetId == FormData.CurrentResidenceId && !ValidateSecuredDebt(securedDebt))
            {
                securedDebtsToUnselect.Add(securedDebt.Id);
            }
        }

        SelectedSecuredDebts = securedDebtsToUnselect.AsEnumerable();
        
        StateHasChanged();
    }

    public bool ValidateCurrentResidence()
    {
        // The form validator runs first and unconditionally, so its messages appear even when a
        // debt section fails.
        var ownedValidationResult = CurrentResidenceValidator!.Validate();
        
        // A null answer counts as not secured, so registered debt sections are then ignored.
        if (FormData.IsCurrentResidenceSecured ?? false)
        {
            // Any stops at the first failing section, so with three sections where the second
            // fails, the third is not validated.
            return !_securedDebtSections.Any(x => !x.ValidateSecuredDebt()) && ownedValidationResult;
        }
        
        return ownedValidationResult;
    }

    private async Task TriggerValidationReload()
    {
        await Task.Delay(20);
        await ResidenceOwnedExpansionPanel!.ClearValidationMessage();
    }
    
    private async Task UpdateIsCurrentResidenceSecured(bool? value)
    {
        // The new value is stored only when HandleSecuredDebtUpdateAsync returns true; otherwise
        // IsCurrentResidenceSecured keeps its previous value.
        if (!await HandleSecuredDebtUpdateAsync(FormData.CurrentResidenceId, value, NatureOfDebt.HouseMortgage))
        {
            return;
        }
        
        FormData.IsCurrentResidenceSecured = value;
    }

    /// <summary>
    /// Child debt sections add themselves here so ValidateCurrentResidence can check each one; the
    /// re-render reflects the changed set.
    /// </summary>
    public void RegisterSecuredDebt(SecuredDebtSection securedDebtSection)
    {
        _securedDebtSections.Add(securedDebtSection);
        StateHasChanged();
    }

    public void UnregisterSecuredDebt(SecuredDebtSection securedDebtSection)
    {
        _securedDebtSections.Remove(securedDebtSection);
        StateHasChanged();
    }
}

public class CurrentResidenceOwnedValidator : AbstractValidator<AppFormDataModel>
{
    public CurrentResidenceOwnedValidator()
    {
        // For any other Residency value no rules apply, so validation passes.
        When(x => x.Residency == Residency.Own || x.Residency == Residency.JointlyOwn, () =>
        {
            RuleFor(x => x.CurrentResidence.AssetValue).NotEmpty()
                .WithMessage("Field empty. Please ensure the above field is filled in.");
            
            // A null answer fails, so the user must choose yes or no when the home is owned.
            RuleFor(x => x.IsCurrentResidenceSecured).NotEmpty()
                .WithMessage("Field empty. Please ensure the above field is filled in.");
        });
    }
}
