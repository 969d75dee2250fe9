/*
 * A step-three form section for a previously owned residence: it handles validation and the
 * secured debts tied to that residence. On initialization it gives the residence an id and
 * collects into SelectedSecuredDebts the ids of linked debts that fail validation. Child
 * SecuredDebtSection components add and remove themselves through the register methods, so
 * ValidatePreviousResidence can check each one when the residence is marked as secured.
 */
using Blazored.LocalStorage;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Forms;
using Prilaren.Client.Portal.Components.Verification;
using Prilaren.Client.Portal.FormViewModels;
using FluentValidation;
using FluentValidation.Results;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Prilaren.Client.Portal.Components.ApplicationForm.StepThreeSections;

public partial class PreviousResidenceSection : BaseStepThreeSections
{
    [CascadingParameter]
    public AssetsOwnedSection Parent { get; set; }

    /// <summary>
    /// This list is filled only through RegisterSecuredDebt and emptied through
    /// UnregisterSecuredDebt.
    /// </summary>
    private readonly List<SecuredDebtSection> _securedDebtSections = new List<SecuredDebtSection>();

    public FluentValidator<PreviousResidenceOwnedValidator> PreviousResidenceValidator { get; set; }
    private CustomExpansionPanel<Guid> ResidenceOwnedExpansionPanel { get; set; }

    private IEnumerable<Guid> SelectedSecuredDebts { get; set; } = Array.Empty<Guid>();

    protected override void OnInitialized()
    {
        // Secured debts are matched to this residence by LinkedAssetId, so an empty id gets a
        // fresh one before that matching runs.
        if (FormData.PreviousResidenceId == Guid.Empty)
        {
            FormData.PreviousResidenceId = Guid.NewGuid();
        }

        var invalidDebts = new List<Guid>();
        foreach (var securedDebt in FormData.SecuredDebts)
        {
            // A debt is kept only if it is linked to this residence and fails ValidateSecuredDebt.
            // Debts linked to other assets are skipped.
            if (securedDebt.LinkedAssetId != FormData.PreviousResidenceId || ValidateSecuredDebt(securedDebt)) continue;
            invalidDebts.Add(securedDebt.Id);
        }
        SelectedSecuredDebts = invalidDebts.AsEnumerable();
        StateHasChanged();
    }

    public bool ValidatePreviousResidence()
    {
        var validator = PreviousResidenceValidator.Validate();
        // The form-level validator always runs first. The child debt sections are checked only
        // when the residence is marked as secured.
        if (FormData.IsPreviousResidenceSecured == true && _securedDebtSections.Any(x => !x.ValidateSecuredDebt()))
        {
            return false;
        }

        return validator;
    }

    private async Task TriggerValidationReload()
    {
        await Task.Delay(20);
        await ResidenceOwnedExpansionPanel.ClearValidationMessage();
    }

    private async Task UpdateIsPreviousResidenceSecured(bool? value)
    {
        // The answer is stored only if the mortgage-debt update for this residence succeeds.
        // Otherwise the previous value stays.
        if (!await HandleSecuredDebtUpdateAsync(FormData.PreviousResidenceId, value, NatureOfDebt.HouseMortgage))
        {
            return;
        }
        FormData.IsPreviousResidenceSecured = value;
    }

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

public class PreviousResidenceOwnedValidator : AbstractValidator<AppFormDataModel>
{
    public PreviousResidenceOwnedValidator()
    {
        // Both rules apply only when IsPreviousAddress and OwnedPreviousProperty are both true. A
        // false or null value in either one skips the rules.
        When(x => x.IsPreviousAddress == true && x.OwnedPreviousProperty == true, () =>
        {
            RuleFor(x => x.PreviousResidence.AssetValue).NotEmpty()
                .WithMessage("Field empty. Please ensure the above field is filled in.");
            RuleFor(x => x.IsPreviousResidenceSecured).NotEmpty()
                .WithMessage("Field empty. Please ensure the above field is filled in.");
        });
    }
}
