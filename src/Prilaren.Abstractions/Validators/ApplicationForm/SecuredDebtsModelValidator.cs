/*
 * Applies the base secured-debt rules only to debts whose linked asset is recognised in the given
 * form data, and for those debts also requires an account number when the selected solution is
 * STHA. Other debts pass unchecked. The form data is captured at construction and read on each
 * validation.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

/// <summary>
/// Validation rules for <see cref="SecuredDebtsModel"/>.
/// </summary>
public class SecuredDebtsModelValidator : AbstractValidator<SecuredDebtsModel>
{
    public SecuredDebtsModelValidator(AppFormDataModel formData)
    {
        When(x =>
        {
            // Determine if the linked asset is not in AssetsOwned
            bool isLinkedAssetNotInAssetsOwned = !formData.AssetsOwned.Any(y =>
                y.IsAssetSecured == true && y.Id == x.LinkedAssetId);

            // The flag is false when a secured owned asset carries the linked Id, so such debts
            // are validated at once; otherwise the current residence or an owned, unsold, secured
            // previous residence must match.
            if (!isLinkedAssetNotInAssetsOwned)
                return true;

            // Check if any of the residence assets are linked
            return (formData.Residency == Residency.Buying && formData.IsCurrentResidenceSecured is true 
                                                           && formData.CurrentResidenceId == x.LinkedAssetId) ||
                   (formData.IsPreviousAddress is true && formData.OwnedPreviousProperty is true 
                                                       && formData.SoldPreviousProperty is false && formData.IsPreviousResidenceSecured is true 
                                                       && formData.PreviousResidenceId == x.LinkedAssetId);
        }, () =>
        {
            // Apply general debt validation rules
            RuleFor(x => x).SetValidator(new SecuredDebtValidator());
        

        When(x => formData.SelectedSolution == ReviveSuggestion.STHA, () =>
        {
            RuleFor(x => x.AccountNumber).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
        });
        });
    }
}
