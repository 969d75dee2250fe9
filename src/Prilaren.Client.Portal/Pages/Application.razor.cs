/*
 * Drives the multi-step application form page on top of BaseApplicationForm. On initialisation it
 * fills in missing record ids, seeds any missing abnormal expense rows and, in compliance mode,
 * loads verification ticks and letter-of-authority status onto the debts. ValidateAllComponents
 * runs the step components' validations together and reports through the shared allValid flag.
 * UpdateMessageEvent messages from the EventAggregator mark form progress entries as updated; the
 * subscription is taken in OnInitialized and released in Dispose. Other methods open the LOA
 * panels and work out field permissions from compliance status.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Constants.ApplicationForm;
using Prilaren.Abstractions.Content;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Dtos.LettersOfAuthority;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Extensions.Compliance;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Components;
using Prilaren.Client.Portal.Components.ApplicationForm;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Portal.Models.PageRouteFlux;
using Prilaren.Client.Portal.Services;
using Fluxor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MvvmHelpers.Commands;
using ProtoBuf.Grpc;

namespace Prilaren.Client.Portal.Pages
{
    public partial class Application : BaseApplicationForm
    {
        /// <summary>
        /// Starts true and is only set false by HandleValidationResult; ValidateAllComponents reads
        /// it and then resets it to true, so each validation run starts clean.
        /// </summary>
        private bool allValid = true;
        public List<ValidCreditorDto> InformalCreditorsRegister { get; set; } = [];
        public List<ValidCreditorDto> DaCreditorsRegister { get; set; } = [];
        public LoaDto Loa { get; set; } = new();

        /// <summary>
        /// -1 means not subscribed; it holds the EventAggregator subscription id used by Dispose.
        /// </summary>
        private int subscriptionId = -1;
        public HashSet<ComplianceReferenceBoxModel> VerificationTicks { get; set; } = [];
        /// <summary>
        /// Step component references; only steps one to four take part in ValidateAllComponents.
        /// </summary>
        public StepOne? stepOne;
        public StepTwo? stepTwo;
        public StepThree? stepThree;
        public StepFour? stepFour;
        public StepFive? stepFive;

        [Inject] public IDispatcher Dispatcher { get; set; } = null!;
        protected bool IsLoaPanelOpen { get; set; } = false;
        protected bool ShowLoa { get; set; } = false;
        public IEnumerable<ILoa>? Debts { get; set; }

        [Inject] private EventAggregator EventAggregator { get; set; } = null!;

        #region AppLayout Required Methods

        public async Task<bool> ValidateAllComponents()
        {
            try
            {
                // A step that is not set yet adds a completed task, so it is treated as passing.
                List<Task> validationTasks =
                [
                    stepOne?.ValidateComponent() ?? Task.CompletedTask,
                    stepTwo?.ValidateComponent() ?? Task.CompletedTask,
                    stepThree?.ValidateComponent() ?? Task.CompletedTask,
                    stepFour?.ValidateComponent() ?? Task.CompletedTask
                ];
                await Task.WhenAll(validationTasks);
                // Any HandleValidationResult call made while the step validations ran has already
                // cleared allValid; the flag is reset before returning so the next call is not
                // affected.
                var reportBackResults = allValid;
                allValid = true;
                return reportBackResults;
            }
            catch (Exception ex)
            {
                Services.Logger.LogError(ex, "Application Form Error");
                // The error is logged here and rethrown to the caller.
                throw;
            }
        }

        public void HandleValidationResult()
        {
            allValid = false;
        }

        protected override async Task OnInitializedAsync()
        {
            try
            {
                // An admin with no credentials setup gets only the marker warning; any other user
                // with no credentials setup gets both email values logged.
                if (Services.JwtStore.GetCurrentUser().IsInRole("admin") &&
                    Store.CredentialsSetup == CredentialsSetup.None)
                {
                    Services.Logger.LogWarning("INTERNAL APP FORM v2 - Admin");
                }
                else switch (Store.CredentialsSetup)
                {
                    case CredentialsSetup.None:
                        Services.Logger.LogWarning("::" + Store.Contact?.Email + "::");
                        Services.Logger.LogWarning("::" + Store.FormData.Email + "::");
                        break;
                }

                if (IsVisible(ProgressAppForm.Review))
                {
                    await TriggerCalc();
                }

                // New records get fresh ids; the previous residence only gets one when
                // IsPreviousAddress is true.
                if (FormData.CurrentResidenceId == Guid.Empty)
                {
                    FormData.CurrentResidenceId = Guid.NewGuid();
                }

                if (FormData.IsPreviousAddress.GetValueOrDefault() && FormData.PreviousResidenceId == Guid.Empty)
                {
                    FormData.PreviousResidenceId = Guid.NewGuid();
                }

                foreach (var asset in FormData.AssetsOwned.Where(x => x.Id == Guid.Empty))
                {
                    asset.Id = Guid.NewGuid();
                }

                if (FormData.DefaultSolution == ReviveSuggestion.STHA)
                {
                    // Adds one empty expense row for each known abnormal expense id not yet in the
                    // form. For example, known ids A, B and C with only B present adds rows for A
                    // and C and saves the form data.
                    var existingIds = FormData.AbnormalExpenses.Select(expense => expense.ClnFldExpHdrLstId)
                        .ToHashSet();
                    var newExpenses = ApplicationFormExtensions.AbnormalExpenseIds
                        .Where(id => !existingIds.Contains(id))
                        .Select(id => new ExpenseModel { ClnFldExpHdrLstId = id });
                    // newExpenses is a deferred query that runs again in AddRange, but existingIds
                    // is a fixed set, so both runs give the same ids.
                    if (newExpenses.Any())
                    {
                        FormData.AbnormalExpenses.AddRange(newExpenses);
                        UpdateApplicationFormData();
                    }
                }

                if (IsCompliance())
                {
                    await RefreshComplianceChecks();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown to the user without being rethrown, so base
                // initialisation below still runs.
                Services.Logger.LogError(ex, "Your Details OnInitializedAsync Error: ");
                await Services.App.DisplayMessage(ex);
            }

            await base.OnInitializedAsync();

            if (IsCompliance())
            {
                // Runs after base initialisation, outside the try block, so an error here is not
                // caught by this method.
                await LoadLoaData();
            }
        }

        /// <summary>
        /// Only runs when the CC2Loa feature is on. Unsecured debts are searched first, then
        /// secured debts, and any LOA with no matching debt is skipped. The first letter with a PDF
        /// is kept for the LOA viewer.
        /// </summary>
        private async Task LoadLoaData()
        {
            if (!Store.Features.CC2Loa)
                return;

            var clientId = Store.FormData.ClnFldId;
            var loaDtos = await Services.LettersOfAuthorityClient.GetClientLettersOfAuthority(
                new GetClientLoaDto
                    { ClnFldId = clientId, Tenant = Store.Tenant });
            Loa = loaDtos.FirstOrDefault(x => x.LoaPDF is not null) ?? Loa;
            foreach (var loaDto in loaDtos)
            {
                // The cast gives both lookups the common ILoa type, so a secured debt can be
                // assigned to the same variable when no unsecured debt matches.
                var item = FormData.UnsecuredDebts.FirstOrDefault(x => x.Id == loaDto.DebtGuid) as ILoa;
                item ??= FormData.SecuredDebts.FirstOrDefault(x => x.Id == loaDto.DebtGuid);
                if (item is null)
                    continue;

                item.LoaStatus = loaDto.Status;
                item.LoaSent = loaDto.IsSent;
            }
        }

        public override bool CheckFlag(ProgressAppForm flagId)
        {
            // Returns false when there is no progress entry with this id.
            var rulesCheck = FormProgress.FirstOrDefault(x => x.Id == flagId);
            return rulesCheck != null && rulesCheck.IsUpdated;
        }

        #endregion

        protected override void OnInitialized()
        {
            Dispatcher.Dispatch(new SetPageRouteAction(PageRoutes.ApplicationForm));
            base.OnInitialized();
            // The -1 check means repeated initialisation never adds a second subscription.
            if (subscriptionId == -1)
            {
                subscriptionId = EventAggregator.Subscribe<UpdateMessageEvent>(HandleUpdate);
            }
        }

        private void HandleUpdate(UpdateMessageEvent messageEvent)
        {
            // The message content is parsed into a progress id and passed on to the tracker.
            var progressId = messageEvent.Content.ConvertToEnum<ProgressAppForm>();
            UpdateFormProgressUpdateTracker(progressId);
        }

        public void UpdateFormProgressUpdateTracker(ProgressAppForm progressId)
        {
            // Only an entry that is not yet marked updated is changed, so repeated messages for
            // the same step do not cause extra re-renders.
            var item = FormProgress.FirstOrDefault(x => x.Id == progressId && !x.IsUpdated);
            if (item is null)
                return;

            item.IsUpdated = true;
            StateHasChanged();
            Console.WriteLine("Testing: " + progressId.GetDescription());
        }

        /// <summary>
        /// Outside compliance mode the result equals customerLocked. In compliance mode a null item
        /// gives false; otherwise the result is true when the current user may not update a field
        /// with the item's status.
        /// </summary>
        public bool SetPermissions(
            ComplianceReferenceBoxModel? complianceItem,
            bool customerLocked = false)
        {
            // Non-short-circuit & on bools gives the same result as &&; both sides are evaluated.
            if (!IsCompliance() & customerLocked)
            {
                return true;
            }

            if ((!IsCompliance() & !customerLocked) || complianceItem is null)
            {
                return false;
            }

            return !Services.JwtStore.GetCurrentUser().FieldUpdateAuthorizeUser(complianceItem.Status);
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribes only when OnInitialized took a subscription.
            if (subscriptionId != -1)
            {
                EventAggregator.Unsubscribe<UpdateMessageEvent>(subscriptionId);
            }
        }

        public void OpenLoaDialog(IEnumerable<ILoa> debts)
        {
            try
            {
                // Sets the panel flag and the debts it shows, then re-renders; a failure is logged
                // and not rethrown.
                IsLoaPanelOpen = true;
                Debts = debts;
                StateHasChanged();
            }
            catch (Exception e)
            {
                Services.Logger.LogError(e, "Application LOA Dialogue");
            }
        }

        public void OpenLoaPDFViewer()
        {
            try
            {
                // Opens the viewer for the Loa chosen in LoadLoaData.
                ShowLoa = true;
                StateHasChanged();
            }
            catch (Exception e)
            {
                Services.Logger.LogError(e, "Application LOA Dialogue");
            }
        }

        private async Task RefreshComplianceChecks()
        {
            // Replaces VerificationTicks with the server checks filtered down to those required
            // for the current form data.
            var serverCheck = (await Services.ComplianceClient.GetComplianceFormData()).ToHashSet();
            VerificationTicks = serverCheck.GetRequiredComplianceCheckList(FormData);
        }

        public void ClearReferenceBoxes()
        {
            // Only ticks whose item name is a reference box are hidden, and one re-render follows
            // the loop.
            foreach (var verificationTick in VerificationTicks.Where(x => x.ItemName.IsReferenceBox()))
            {
                verificationTick.IsShowContainer = false;
            }

            StateHasChanged();
        }
    }
}
