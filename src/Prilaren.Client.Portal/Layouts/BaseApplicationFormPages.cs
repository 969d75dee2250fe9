using Blazored.LocalStorage;
using Prilaren.Abstractions;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Constants.ApplicationForm;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Prilaren.Abstractions.Extensions.Compliance;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using Prilaren.Client.Portal.Extensions;
using Prilaren.Client.Portal.Models;
using Prilaren.Client.Portal.Pages;
using Prilaren.Client.Portal.Services;
using Grpc.Core;
using Humanizer;
using Jacko1394.Protobuf;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using MudBlazor;
using ProtoBuf.Grpc;
using System.Linq;

namespace Prilaren.Client.Portal.Layouts;

public abstract partial class BaseApplicationFormPages : BaseApplicationForm
{
    [CascadingParameter]
    protected Application? ApplicationFormSource { get; set; }

    [Inject]
    public ILogger<BaseApplicationFormPages> Logger { get; set; } = default!;

    protected abstract Dictionary<ProgressAppForm, Func<bool>> ValidationMethods { get; set; }

    public override bool CheckFlag(ProgressAppForm flagId)
    {
        return ApplicationFormSource!.CheckFlag(flagId);
    }

    #region Factfind Base

    [Parameter]
    public EventCallback OnValidationRequest { get; set; }
    #endregion

    #region UnsecuredDebts

    public IEnumerable<UnsecuredDebtsModel> VisibleUnsecuredDebts()
    {
        // Admins see every unsecured debt. Other users have the Revive creditor rows filtered out.
        return IsAdmin ? FormData.UnsecuredDebts : FormData.UnsecuredDebts.ExcludeReviveCreditor();
    }

    #endregion

    #region Form Actions
    public async Task NextStepTrigger(ProgressAppForm progressId)
    {
        try
        {
            if (CanEdit)
            {
                Logger.LogInformation("Next Step - Begin validate");
                // Validation runs before progress is touched, so an invalid form never marks a
                // section as updated or moves the page number.
                if (!await ApplicationFormSource!.ValidateAllComponents())
                {
                    Logger.LogInformation("Next Step - Form is Invalid");
                    // The short delay lets the validation messages render before error navigation
                    // looks for them.
                    await Task.Delay(10);
                    await Services!.Javascript.ErrorNavigation();
                    return;
                }

                Logger.LogInformation("Next Step - Begin Dialog");
                if (!await SectionSpecificDialog(progressId))
                {
                    Logger.LogInformation("Next Step - Dialog Cancelled");
                    return;
                }

                Logger.LogInformation("Next Step - Update progress");
                UpdateFormProgress(progressId);

                // Saving and page changes happen only when some section is flagged as updated, so
                // re-submitting an unchanged section does not write to storage.
                if (FormProgress.Any(x => x.IsUpdated))
                {
                    Logger.LogInformation("Next Step - Form Progress Updated");
                    await ProgressSpecificUpdates(progressId);

                    Logger.LogInformation("Next Step - Update app form page number");
                    await SetApplicationFormPageNo(progressId);

                    Logger.LogInformation("Next Step - Saving to DB & local storage");
                    UpdateApplicationFormData();
                    ApplicationFormSource.NotifyStateHasChanged();
                }
            }
            // Scrolling runs even when the user cannot edit, so read-only viewers can still step
            // through the sections.
            Logger.LogInformation("Next Step - Scroll to next step");
            await ScrollTo(progressId, true);
        }
        catch (Exception ex)
        {
            Services!.Logger.LogError(ex, "Next Step Trigger Error");
            throw;
        }
    }

    public virtual async Task ValidateComponent()
    {
        try
        {
            // All checks run at the same time. Each visible, tracked section that fails raises the
            // validation request once, so several failures can raise it several times.
            await Task.WhenAll(ValidationMethods.Select(async validationCheck =>
            {
                var progressId = validationCheck.Key;
                if (IsVisible(progressId) && FormProgress.Any(x => x.Id == progressId) && !validationCheck.Value())
                {
                    await OnValidationRequest.InvokeAsync();
                }
            }));
        }
        catch (Exception ex)
        {
            Services!.Logger.LogError(ex, "Validate Component Error");
            throw;
        }
    }

    private async Task<bool> SectionSpecificDialog(ProgressAppForm progressId)
    {
        // Only the unsecured debts section has a confirmation step; every other section passes
        // straight through.
        return progressId != ProgressAppForm.UnsecuredDebts || await UnsecuredDebtsConfirmationDialog();
    }

    /// <summary>
    /// Written from its caller: the work a section needs once it is completed, before the form is
    /// saved; ID checks after your details, tidying after assets, the living-cost estimate after the
    /// income, the hardship-plan offer and the solution calculations after the budget summary.
    /// </summary>
    private async Task ProgressSpecificUpdates(ProgressAppForm progressId)
    {
        switch (progressId)
        {
            case ProgressAppForm.YourDetails:
                await RapidIdVerificationHandler();
                break;
            case ProgressAppForm.AssetsDebts:
                await ApplicationFormAssetsAndDebts();
                break;
            case ProgressAppForm.YourIncome:
                await UpdateHEMCalculation();
                break;
            case ProgressAppForm.BudgetSummary:
                await UpdateZALVOROSolution();
                await TriggerCalc();
                break;
        }
    }

    private async Task UpdateZALVOROSolution()
    {
        var solution = FormData.SelectedSuggestion;
        // The hardship plan offer is made only when no suggestion exists, no solution has been
        // chosen, the default is not Capponi, the plan has not already been taken, and the form
        // qualifies for it (the check below that clears the plan otherwise).
        if (solution is null or ReviveSuggestion.NoSolutionSelected)
        {
            if (!FormData.SelectedSolution.HasValue && FormData.DefaultSolution != ReviveSuggestion.Capponi && !FormData.IsSelectedZALVORO && ApplicationFormExtensions.CheckZALVOROSolution(FormData))
            {
                const string adminContent = "This customer qualifies for a Temporary Hardship Plan. Click yes to proceed on this basis, or no to proceed with a long term solution (Refi, PL, DMP, BR).";
                const string content =
                    "Considering the hardship reasons you've selected, you might find our Temporary Hardship Plan to more beneficial. This low-cost option is designed to reduce your debt repayments for a 3 month period.";

                var question = this.Services!.JwtStore.GetCurrentUser().IsInRole("admin") ? adminContent : content;
                if (!await this.Services!.App.AskYesNoQuestion(
                        "Temporary Hardship",
                        question,
                        "Yes - I only need 3 months of temporary relief",
                        "No - I need a reduced repayment until my debts are cleared", true, true))
                {
                    // If the user answers no, the method returns before the plan check below, so
                    // IsSelectedZALVORO stays as it was.
                    return;
                }

                FormData.IsSelectedZALVORO = true;
                // Fetch the existing abnormal expense IDs from the data
                var existingIds = FormData.AbnormalExpenses.Select(expense => expense.ClnFldExpHdrLstId).ToHashSet();

                // Add new abnormal expense IDs to the data structure
                var toAdd =
                    (from id in ApplicationFormExtensions.AbnormalExpenseIds
                        where !existingIds.Contains(id)
                        select new ExpenseModel { ClnFldExpHdrLstId = id }).ToList();

                // Check if there's anything to add, and if so, add them
                if (toAdd.Any())
                {
                    FormData.AbnormalExpenses.AddRange(toAdd);
                }
                else
                {
                    // When every abnormal expense row already exists, nothing is saved here, even
                    // though IsSelectedZALVORO has just been set.
                    return;
                }

                UpdateApplicationFormData();
                return;
            }
        }

        // This check runs on every other path and clears the plan flag when the form no longer
        // qualifies.
        if (!ApplicationFormExtensions.CheckZALVOROSolution(FormData))
        {
            FormData.IsSelectedZALVORO = false;
        }
    }

    /// <summary>
    /// Check if unsecured debts is significantly lower than quote creation debts, if so query confirmation dialog
    /// </summary>
    private Task<bool> UnsecuredDebtsConfirmationDialog()
    {
        // The warning fires when the entered unsecured total is under 80% of the initial
        // assessment total. For example, with 10,000 assessed and 7,900 entered, 8,000 > 7,900, so
        // the customer is asked to confirm.
        if (Store.HubSpotSummary.UnsecuredDebtTotal * 0.8 > FormData.UnsecuredDebts.TotalAmountOwing())
        {
            return this.Services!.App.AskYesNoQuestion("Please Confirm",
               "Your unsecured debt total is significantly less than the debts entered in your initial assessment. Please review to ensure all debts are included. Do you wish to continue anyway?",
               "Yes", "No", false, false);
        }

        return Task.FromResult(true);
    }

    /// <summary>
    /// Verifies the customer's identity through Rapid ID; outside production the check is treated as passed.
    /// </summary>
    private async Task RapidIdVerificationHandler()
    {
        // Outside production no identity call is made and the customer is always marked as
        // verified.
        if (!Environment.IsProduction())
        {
            Store.FormData.IsRapidIdVerified = true;
            return;
        }

        var status = await Services!.AppFormClient.IdVerificationRapidId(FormData);

        // Any status other than Passed, including pending results, clears the verified flag.
        Store.FormData.IsRapidIdVerified = status.Status == RapidIdStatus.Verified;
    }


    /// <summary>
    /// Tidies the Form Data when submitting <see cref="ProgressAppForm.AssetsDebts" />
    /// </summary>
    private Task ApplicationFormAssetsAndDebts()
    {
        // Removes assets without a type from the list
        FormData.AssetsOwned.RemoveAll(assetOwned => assetOwned.AssetType == AssetType.None);

        return Task.CompletedTask;
    }

    /// <summary>
    /// Update the FormData Page Number to the next avaliable available to client based on the next form section ID <see cref="ProgressAppForm"/> being true that are mapped in <see cref="Dictionary" />
    /// </summary>
    /// <param name="progressId"></param>
    protected Task SetApplicationFormPageNo(ProgressAppForm progressId)
    {

        var pageNumbers = new List<ProgressAppForm>()
        {
            ProgressAppForm.YourCircumstances,
            ProgressAppForm.AssetsDebts,
            ProgressAppForm.YourIncome,
            ProgressAppForm.Review,
            ProgressAppForm.Solutions
        };

        // Positions are counted among visible sections only, in FormProgress order, so hidden
        // sections never take an index and the last visible section always gets index Count - 1.
        var pageProgress = FormProgress
            .Where(x => IsVisible(x.Id))
            .Select((x, i) => new { x.Id, Index = i })
            .ToDictionary(x => x.Id, x => x.Index);

        if (pageProgress.TryGetValue(progressId, out var index))
        {
            byte pageNo = 1;
            var nextIndex = index + 1;

            // Completing the last visible section marks the form as submitted and jumps to page 6,
            // whatever the page list would give. With visible sections A,B,C, completing C gives
            // nextIndex 3 >= 3.
            if (nextIndex >= pageProgress.Count)
            {
                FormData.IsSubmit = true;
                pageNo = 6;
            }
            else
            {
                // The page starts at 1 and gains one for each listed section whose visible
                // position the next index has reached. For example, if UNDERSTAND_REVIVE is at 0,
                // FACTFIND_ASSETS_DEBTS at 2 and the next index is 2, the page is 3. Listed
                // sections that are hidden add nothing.
                foreach (var key in pageNumbers)
                {
                    if (pageProgress.TryGetValue(key, out var value) && nextIndex >= value)
                    {
                        pageNo++;
                    }
                }
            }
            FormData.PageNum = pageNo;
        }

        return Task.CompletedTask;
    }

    #endregion Actions

    public async Task UpdateHEMCalculation()
    {
        try
        {
            // Return 0 if income is 0 or less
            if (FormData.AnnualTotalIncome() <= 0)
            {
                FormData.WeeklyLivingCostHEM = 0;
                return;
            }

            // The check above uses total income, but the lookup sends only personal income and
            // asks for a weekly figure.
            var resp = await this.Services!.AppFormClient.GetLivingCostHEMCalculation(new GetCalcAffordPaymentDto
            {
                IncomeTotal = FormData.AnnualTotalIncomePersonal(),
                Frequency = "W",
                PostCode = FormData.CurrentResidence.PostCode,
                NoOfDependants = FormData.NoOfDependants.GetValueOrDefault(),
                IsCouple = FormData.IsCouple
            });

            FormData.WeeklyLivingCostHEM = resp.LivingCostHem;

            ApplicationFormSource!.NotifyStateHasChanged();
        }
        catch (Exception ex)
        {
            // A failed lookup shows a message and leaves the previous living cost in place.
            await Services!.App.DisplayMessage(ex);
        }
    }

    /// <summary>
    /// Accepts <see cref="ProgressAppForm"/> IDs and marks their form progress as updated
    /// </summary>
    /// <param name="progressIds"></param>
    protected void ManualProgressUpdate(IEnumerable<ProgressAppForm> progressIds)
    {
        foreach (var progress in FormProgress.Where(x => progressIds.Contains(x.Id) && !x.IsUpdated))
        {
            progress.IsUpdated = true;
        }
    }

    /// <summary>
    /// Accepts a <see cref="ProgressAppForm"/> ID and marks its form progress as updated
    /// </summary>
    /// <param name="progressId"></param>
    protected void TriggerProgressUpdate(ProgressAppForm progressId)
    {
        // Only a section not yet updated is flagged. An unknown or already updated id does
        // nothing.
        var progress = FormProgress.FirstOrDefault(x => x.Id == progressId && !x.IsUpdated);
        if (progress != null)
        {
            progress.IsUpdated = true;
        }
    }

    /// <summary>
    /// Adds a secured debt to the Application Form
    /// </summary>
    /// <param name="assetId"></param>
    /// <param name="natureOfDebt"></param>
    protected void AddSecuredDebt(Guid assetId, NatureOfDebt natureOfDebt = NatureOfDebt.None)
    {
        var id = Guid.NewGuid();
        FormData.SecuredDebts.Add(new SecuredDebtsModel
        {
            Id = id,
            LinkedAssetId = assetId,
            NatureOfDebt = natureOfDebt,
            Priority = SecuredDebtsModelExtensions.AddPriority(assetId, FormData),
            DebtType = DebtType.Secured
        });

        // In compliance mode each new secured debt gets its own verification ticks, keyed by the
        // new debt id.
        if (IsCompliance()) ComplianceChecklistManager.AddVerificationTicks(ApplicationFormSource!.VerificationTicks, ComplianceItem.SecuredDebt, id);

        TriggerProgressUpdate(ProgressAppForm.AssetsDebts);

        FormLayout.NotifyStateHasChanged();
    }

    /// <summary>
    /// Remove all secured debts linked to an asset that is no longer needed + appropriate checks
    /// </summary>
    protected async Task<bool> RemoveAllLinkedSecuredDebtsAsync(Guid assetId)
    {
        // Confirmation is asked for only when a linked debt has data entered. Empty linked debts
        // are removed without a prompt.
        if (FormData.SecuredDebts.Any(x => x.LinkedAssetId == assetId && IsSecuredDebtNotEmpty(x) ))
        {
            var result = await this.Services!.App.AskYesNoQuestion(
                "Please Confirm"
                , "Are you sure you want to select this option? It will remove all secured debts tied to this asset."
                , "Remove", "Cancel",
                disableBackdropClick: true);

            if (!result)
            {
                return false;
            }
        }

        var securedDebtIds = FormData.SecuredDebts
            .Where(x => x.LinkedAssetId == assetId)
            .Select(x => x.Id)
            .ToHashSet();

        // Remove Secured Debts form Compliance List
        if (IsCompliance())
        {
            // Compliance checks are removed on the server before the local ticks and the debts, so
            // a failed call leaves the debts in place.
            await this.Services!.ComplianceClient.RemoveEntitiesRangeComplianceChecks(securedDebtIds.Select(x => new ComplianceVerificationDto
            {
                ItemName = default,
                LinkedEntityId = x,
                Status = VerificationStatus.Unverified
            }));

            // Ticks with no linked entity are compared as Guid.Empty and are kept.
            ApplicationFormSource!.VerificationTicks.RemoveWhere(x => securedDebtIds.Contains(x.LinkedEntityId ?? Guid.Empty));
        }

        FormData.SecuredDebts.RemoveAll(x => x.LinkedAssetId == assetId);
        TriggerProgressUpdate(ProgressAppForm.AssetsDebts);
        FormLayout.NotifyStateHasChanged();

        return true;
    }


    /// <summary>
    /// Checks if a secured debt has any details entered.
    /// </summary>
    /// <param name="securedDebt"></param>
    /// <returns></returns>
    protected static bool IsSecuredDebtNotEmpty(SecuredDebtsModel securedDebt)
    {
        if (!string.IsNullOrEmpty(securedDebt.CreditorName)) return true;
        if (securedDebt.AmountOwing.HasValue) return true;
        // A chosen repayment frequency alone is enough to count the debt as filled in.
        if (securedDebt.RepaymentAmount.HasValue || securedDebt.RepaymentFrequency != Frequency.None) return true;
        if (securedDebt.IsJoint.HasValue) return true;
        if (securedDebt.IsHardship.HasValue) return true;
        if (securedDebt.StatusOfDebt != SecuredStatusOfDebt.None) return true;

        return false;
    }

    public override void UpdateApplicationFormData()
    {
        ApplicationFormSource!.UpdateApplicationFormData();
    }

    public override Task UpdateApplicationFormDataAsync()
    {
        return ApplicationFormSource!.UpdateApplicationFormDataAsync();
    }

    public ComplianceReferenceBoxModel? GetComplianceRef
        (ComplianceItem itemName, Guid? linkedEntityId = default)
    {
        // Only a tick matching both the item and the entity is returned, so a null entity id
        // matches only item-level ticks.
        if (!ApplicationFormSource!.IsCompliance()) return null;

        return ApplicationFormSource.VerificationTicks.FirstOrDefault
            (x => x.ItemName == itemName && x.LinkedEntityId == linkedEntityId);
    }

    public bool SetPermissions(ComplianceItem itemName, Guid? linkedEntityId = default)
    {
        // If item is not editable simply return true to disable user from updating item
        if (!CanEdit) return true;

        if (!IsCompliance()) return false;

        var claims = this.Services!.JwtStore.GetCurrentUser();
        var status = ComplianceChecklistExtensions.GetCurrentStatus(itemName, ApplicationFormSource!.VerificationTicks, FormData, linkedEntityId);
        return !ComplianceChecklistExtensions.FieldUpdateAuthorizeUser(claims, status);
    }

}
