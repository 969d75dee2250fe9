/*
 * Runs the assets and debts step of the application form. On first render it marks every unsecured
 * debt as Unsecured and opens the panels of debts that fail UnsecuredDebtsModelValidator and are
 * not IsReviveCreditor. The async init then loads both creditor registers, makes sure the DA
 * register has an ATO entry, and loads an embedded car list for autocomplete. Child
 * UnsecuredDebtSection components register and unregister themselves, and ValidateComponent runs
 * the assets section and every registered debt section together.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Constants.ApplicationForm;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Prilaren.Abstractions.Extensions.Compliance;
using Prilaren.Abstractions.Validators.ApplicationForm;
using Prilaren.Client.Portal.Components.ApplicationForm.StepThreeSections;
using FluentValidation;
using Jacko1394.Csv;
using Jacko1394.Extensions;
using Jacko1394.Json;
using Microsoft.Extensions.Logging;
using System.Text.Json;

namespace Prilaren.Client.Portal.Components.ApplicationForm
{
    public partial class StepThree : Layouts.BaseApplicationFormPages
    {
        public AssetsOwnedSection AssetsOwnedSection { get; set; }
        protected override Dictionary<Prilaren.Abstractions.Content.ApplicationForm.ProgressAppForm, Func<bool>> ValidationMethods { get; set; } = [];
        /// <summary>
        /// Filled by RegisterUnsecuredDebt and emptied by UnregisterUnsecuredDebt;
        /// ValidateComponent covers whichever sections are in it when it is called.
        /// </summary>
        private readonly List<UnsecuredDebtSection> _unsecuredDebtSections = [];
        /// <summary>
        /// Ids of the debt panels that are expanded. AddUnsecuredDebt replaces it with a new list
        /// rather than changing it in place.
        /// </summary>
        private IEnumerable<Guid> SelectedUnsecuredDebts { get; set; } = [];
        /// <summary>
        /// Stays empty if cars.json yields null or the load throws, and AutoCompleteCar then
        /// returns no matches.
        /// </summary>
        private string[] _carRegister = [];

        protected override void OnInitialized()
        {
            // The validator only decides which panels start open; it blocks nothing.
            UnsecuredDebtsModelValidator validator = new();
            // Set Debt Type to Unsecured
            FormData.UnsecuredDebts.ForEach(x => x.DebtType = Prilaren.Abstractions.Forms.DebtType.Unsecured);

            // Only Automatically open incomplete debt panels
            SelectedUnsecuredDebts = FormData.UnsecuredDebts.Where(x => !validator.Validate(x).IsValid && !x.IsReviveCreditor()).Select(x => x.Id).ToList();

            // Trigger update
            StateHasChanged();
        }

        /// <summary>
        /// Blazor runs this after OnInitialized, so the debt types and open panels are already set
        /// when the registers load.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The finally block clears IsBusy again even when a fetch throws.
            IsBusy = true;

            try
            {
                // Fetch Creditor Pres
                ApplicationFormSource.InformalCreditorsRegister = await Services.AppFormClient.GetIACreditorPrefill();
                // Both registers are replaced on every initialisation.
                ApplicationFormSource.DaCreditorsRegister = await Services.AppFormClient.GetCreditorPrefill();

                // All ATO creditors are to be added
                ValidCreditorDto? ato = ApplicationFormSource.DaCreditorsRegister
                    .FirstOrDefault(x => x.DisplayName == "AUSTRALIAN TAXATION OFFICE");

                // Matching is on the exact DisplayName string, case included.
                if (ato is null)
                {
                    // The added entry uses the shared AtoCreditorCntId, Guid.Empty as
                    // DepartmentId, an empty LoaEmail and an AFSAId of 0.
                    ato = new ValidCreditorDto
                    {
                        DisplayName = "AUSTRALIAN TAXATION OFFICE",
                        CreditorCntId = Abstractions.ReviveConstants.AtoCreditorCntId,
                        BusinessName = "AUSTRALIAN TAXATION OFFICE",
                        DepartmentId = Guid.Empty,
                        LoaEmail = string.Empty,
                        AFSAId = 0
                    };

                    // Only the DA register gets the ATO entry, so AvailableCreditors offers it
                    // only when the solution is not informal.
                    ApplicationFormSource.DaCreditorsRegister.Add(ato);
                }

                // Reads cars.json from the assembly that defines
                // ServiceCollectionExtensionsClient, as a JSON array of strings.
                string[]? result = await JsonExtensions.FromJsonAsync<string[]>(GeneralExtensions.GetEmbeddedStream("cars.json", typeof(ServiceCollectionExtensionsClient).Assembly), null);
                _carRegister = result ?? [];
            }
            catch (Exception e)
            {
                // A throw at any step skips the steps after it; the error is logged and shown to
                // the user.
                Services.Logger.LogError(e, "Assets & Debts OnInitializedAsync Error");
                await Services.App.DisplayMessage(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// A null section contributes Task.CompletedTask, so this completes even before
        /// AssetsOwnedSection is set. Task.WhenAll faults if any section's validation faults.
        /// </summary>
        public override Task ValidateComponent()
        {
            List<Task> validations =
            [
                AssetsOwnedSection?.ValidateComponent() ?? Task.CompletedTask
            ];

            // Add Unsecured Debts
            validations.AddRange(_unsecuredDebtSections.Select(x => x?.ValidateComponent() ?? Task.CompletedTask));

            return Task.WhenAll(validations);
        }

        /// <summary>
        /// For example, an informal DefaultSolution sees InformalCreditorsRegister; every other
        /// solution sees the DA register.
        /// </summary>
        public IEnumerable<ValidCreditorDto> AvailableCreditors => Store.FormData.DefaultSolution.IsInformalSolution() ? ApplicationFormSource.InformalCreditorsRegister : ApplicationFormSource.DaCreditorsRegister;

        /// <summary>
        /// Case-insensitive substring match over the whole list with no result limit, so "ORO"
        /// matches any entry that contains "oro".
        /// </summary>
        public Task<IEnumerable<string>> AutoCompleteCar(string value) => Task.FromResult(
            _carRegister.Where(x => x.Contains(value, StringComparison.OrdinalIgnoreCase))
            );

        /// <summary>
        /// Shortcut to trick display to update after sidebar click (may be expensive)
        /// </summary>
        /// <param name="progressId"></param>
        public void DirectNotifyUpdateTrigger(Prilaren.Abstractions.Content.ApplicationForm.ProgressAppForm progressId)
        {
            // If progressId is not in FormProgress, the call does nothing.
            ProgressModel? progress = FormProgress.FirstOrDefault(x => x.Id == progressId);

            if (progress is not null)
            {
                progress.IsUpdated = true;
                ApplicationFormSource.NotifyStateHasChanged();
            }
        }

        public async Task AddUnsecuredDebt()
        {
            // Debts are capped at 20. With 20 already present, the call returns without adding,
            // opening or scrolling.
            if (FormData.UnsecuredDebts.Count < 20)
            {
                UnsecuredDebtsModel unsecuredDebt = new UnsecuredDebtsModel
                {
                    Id = Guid.NewGuid(),
                    DebtType = Prilaren.Abstractions.Forms.DebtType.Unsecured
                };

                FormData.UnsecuredDebts.Add(unsecuredDebt);

                // Open new debt
                List<Guid> debts = [.. SelectedUnsecuredDebts];
                // The new Id is added to a copy of the current selection, so the new panel opens
                // alongside the panels already open.
                debts.Add(unsecuredDebt.Id);

                // In compliance mode, ticks are added under ComplianceItem.UnsecuredDebt, keyed by
                // the new debt's Id.
                if (IsCompliance())
                {
                    // Add New Item
                    ComplianceChecklistManager.AddVerificationTicks(ApplicationFormSource.VerificationTicks, Prilaren.Abstractions.Enums.ComplianceItem.UnsecuredDebt, unsecuredDebt.Id);
                }

                // Set collection
                SelectedUnsecuredDebts = debts;

                // Trigger Update
                DirectNotifyUpdateTrigger(Prilaren.Abstractions.Content.ApplicationForm.ProgressAppForm.UnsecuredDebts);

                // Smooth Scroll Manually
                try
                {
                    // Scrolls, after a 500 ms wait, to the element id expansion-panel_ followed by
                    // the debt Id. A failure here is only logged, and the debt stays added.
                    await Task.Delay(500);
                    await Services.Javascript.ScrollToElementWithOffsetInDiv($"expansion-panel_{unsecuredDebt.Id}", 0);
                }
                catch (Exception e)
                {
                    Services.Logger.LogError(e, "Add Unsecured Debt Error");
                }
            }
        }

        /// <summary>
        /// List.Add accepts duplicates, so a section registered twice is validated twice.
        /// </summary>
        public void RegisterUnsecuredDebt(UnsecuredDebtSection unsecuredDebtSection)
        {
            _unsecuredDebtSections.Add(unsecuredDebtSection);

            // Trigger update
            StateHasChanged();
        }

        /// <summary>
        /// Removes only the first matching reference, and does nothing if the section was never
        /// registered.
        /// </summary>
        public void UnregisterUnsecuredDebt(UnsecuredDebtSection unsecuredDebtSection)
        {
            _unsecuredDebtSections.Remove(unsecuredDebtSection);

            // Trigger update
            StateHasChanged();
        }
    }
}
