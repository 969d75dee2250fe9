/*
 * Backs an admin list of active debtor contacts for one tenant. Reload fetches the contacts
 * through the admin client, fills Debtors, and builds Consultants by grouping on each debtor's
 * consultant name. DebtorsFilter then narrows the shown rows by SearchTerm and SelectedConsultant.
 * Row actions are async commands wired in the constructor; each raises IsBusy, calls an admin or
 * JavaScript service, and shows failures as messages instead of rethrowing. Backup and
 * ResetItemToOriginalValues work as a pair around an inline edit and share the single
 * debtorBeforeEdit field, so only one row's value is held at a time.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.UI;
using Prilaren.Client.Models;
using Prilaren.Client.Services;
using Prilaren.Client.ViewModels;
using MudBlazor;
using MvvmHelpers.Commands;
using MvvmHelpers.Interfaces;
using ProtoBuf.Grpc;

namespace Prilaren.Client.Portal.ViewModels
{
    public class IasViewModel : BaseReviveViewModel
    {
        /// <summary>
        /// Holds the Id value saved by Backup so ResetItemToOriginalValues can restore it. There is
        /// only one slot, so a second Backup before a reset overwrites the first.
        /// </summary>
        private long debtorBeforeEdit;

        /// <summary>
        /// Tenant sent with the list and CSV export requests. It is virtual so a derived view model
        /// can supply it, since this class itself returns only default.
        /// </summary>
        public virtual GarraVio TenantContext => default!;

        public IAsyncCommand<ReviveDebtorDto> UpdateDebtorCommand { get; }

        public IAsyncCommand<ReviveDebtorDto> AssumeDebtorInNewTabCommand { get; }

        public IAsyncCommand<ReviveDebtorDto> LoadNotesCommand { get; }

        public IAsyncCommand<ReviveDebtorDto> ReviewLinkCommand { get; }

        public IAsyncCommand<ReviveDebtorDto> GenerateLinkCommand { get; }

        public IAsyncCommand<ReviveDebtorDto> PDFCommand { get; }

        /// <summary>
        /// Consultant selection passed to DebtorsFilter; it starts as an empty set.
        /// </summary>
        public IEnumerable<ConsultantLogins> SelectedConsultant { get; set; } = new HashSet<ConsultantLogins>();

        public string SearchTerm { get; set; } = string.Empty;

        public List<ReviveDebtorDto> Debtors { get; } = [];

        public List<ConsultantLogins> Consultants { get; } = [];

        /// <summary>
        /// Wires each command to its private handler, and each handler receives the clicked row's
        /// debtor as the command parameter.
        /// </summary>
        public IasViewModel(AllServices services) : base(services)
        {
            AssumeDebtorInNewTabCommand = new AsyncCommand<ReviveDebtorDto>(AssumeDebtorInNewTab);
            LoadNotesCommand = new AsyncCommand<ReviveDebtorDto>(LoadNotes);
            UpdateDebtorCommand = new AsyncCommand<ReviveDebtorDto>(UpdateDebtor);
            ReviewLinkCommand = new AsyncCommand<ReviveDebtorDto>(ReviewLink);
            PDFCommand = new AsyncCommand<ReviveDebtorDto>(GetAppFormPDF);
            GenerateLinkCommand = new AsyncCommand<ReviveDebtorDto>(GenerateAppFormLink);
        }

        /// <summary>
        /// Replaces Debtors with the server's active contacts for TenantContext, then rebuilds
        /// Consultants from those rows. Any failure is shown as a message, and finally clears
        /// IsBusy on every path.
        /// </summary>
        protected override async Task Reload()
        {
            IsBusy = true;

            try
            {
                List<ReviveDebtorDto>? debtors = await _services.AdminClient.GetActiveContacts(new() { Company = TenantContext });

                // Clear then AddRange keeps the same list instance, because Debtors is get-only,
                // so anything bound to it sees the new rows without a reference change.
                Debtors.Clear();
                Debtors.AddRange(debtors);

                IsBusy = false;

                // Groups by consultant, counting a null consultant under the empty-string key.
                // Each group yields its name, its row count, and whether the name contains GENERIC
                // in any case; for example, consultants A, A, null give (A, 2, false) and ("", 1,
                // false).
                var consultants = Debtors!.GroupBy(x => x.Consultant ?? string.Empty)
                    .Select(x => new ConsultantLogins(new(x.Key, x.Count(), x.Key.Contains("GENERIC", StringComparison.OrdinalIgnoreCase)))).ToList()!;

                Consultants.Clear();
                Consultants.AddRange(consultants);
            }
            catch (Exception e)
            {
                await _services.App.DisplayMessage(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// A row is kept only when it passes both the text filter on SearchTerm and the consultant
        /// filter on SelectedConsultant, chained through the extension methods.
        /// </summary>
        public virtual bool DebtorsFilter(ReviveDebtorDto debtor)
        {
            return debtor.TextFilter(SearchTerm).ConsultantFilter(SelectedConsultant);
        }

        /// <summary>
        /// Records the edited row's Id value before an edit begins; arguments that are not
        /// ReviveDebtorDto are ignored.
        /// </summary>
        public void Backup(object debtor)
        {
            if (debtor is ReviveDebtorDto contact)
            {
                debtorBeforeEdit = contact.Id.HubSpotVid;
            }
        }

        /// <summary>
        /// Writes the value saved by Backup back onto the row, so it restores correctly only when
        /// the last Backup call was for this same row.
        /// </summary>
        public void ResetItemToOriginalValues(object debtor)
        {
            if (debtor is ReviveDebtorDto contact)
            {
                contact.Id.HubSpotVid = debtorBeforeEdit;
            }
        }

        /// <summary>
        /// Returns at once while another operation holds IsBusy, so repeated clicks don't start
        /// parallel exports. Otherwise it asks the server for an export token and opens that token
        /// in a new tab.
        /// </summary>
        public async Task ExportCsv()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                TokenDto token = await _services.AdminClient.ExportActiveContacts(new() { Company = TenantContext });

                await _services.Javascript.OpenInNewTab(token);
            }
            catch (Exception e)
            {
                await _services.App.DisplayMessage(e, "There was a problem generating your CSV.");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task UpdateDebtor(ReviveDebtorDto debtor)
        {
            IsBusy = true;

            try
            {

            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Asks the user to confirm before sending a review link. Declining does nothing further,
        /// and only a confirmed answer reaches the admin client.
        /// </summary>
        private async Task ReviewLink(ReviveDebtorDto debtor)
        {
            IsBusy = true;

            try
            {
                bool result = await _services.App.AskYesNoQuestion("REVIEWS.io", $"Are you certain you want to send {debtor.FirstName} a Review link? Please only send a manual review email if the customer has requested one.", "Send Review", "Cancel");

                if (result)
                {
                    await _services.AdminClient.ReviewIOLink(debtor);
                }
            }
            catch (Exception e)
            {
                await _services.App.DisplayMessage(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        // Summary Dialog
        private async Task LoadNotes(ReviveDebtorDto debtor)
        {
            IsBusy = true;

            // If we have already loaded the data then hide it
            if (debtor.ClientFolderSummary != null)
            {
                debtor.ClientFolderSummary = null;
                IsBusy = false;
                return;
            }

            // A blank or whitespace email stops the load with an error message before any request
            // is made.
            if (string.IsNullOrWhiteSpace(debtor.Email!))
            {
                await _services.App.DisplayMessage("Blank user email", OkayLevel.Error);
                IsBusy = false;
                return;
            }

            try
            {
                // The summary is stored on the row itself, so each debtor keeps its own. On
                // failure the message is prefixed with the debtor's email.
                debtor.ClientFolderSummary = await _services.AdminClient.LoadUserSummary(debtor);
            }
            catch (Exception e)
            {
                await _services.App.DisplayMessage($"{debtor.Email} {e.Message}", OkayLevel.Error);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Checks the email before raising IsBusy, so a blank email returns without touching the
        /// busy flag. Otherwise it assumes the user, then clicks the #destination-link element
        /// through JavaScript in that order, and reports success.
        /// </summary>
        private async Task AssumeDebtorInNewTab(ReviveDebtorDto debtor)
        {
            if (string.IsNullOrWhiteSpace(debtor.Email!))
            {
                await _services.App.DisplayMessage("Blank user email", OkayLevel.Error);
                return;
            }

            IsBusy = true;

            try
            {
                await _services.Users.AdminAssumeUser(debtor);
                await _services.Javascript.TriggerClick("#destination-link");
                await _services.App.DisplayMessage($"Logged in as {debtor.Email}", OkayLevel.Success);
            }
            catch (Exception e)
            {
                await _services.App.DisplayMessage(e, debtor.Email);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Uses the same toggle and blank-email checks as LoadNotes, then assumes the debtor and
        /// navigates to the debtor-summary page. AssumeDebtorInNewTab catches its own errors, so
        /// the catch here mostly covers navigation.
        /// </summary>
        public async Task OpenDebtorSummary(ReviveDebtorDto debtor)
        {
            IsBusy = true;

            // If we have already loaded the data then hide it
            if (debtor.ClientFolderSummary != null)
            {
                debtor.ClientFolderSummary = null;
                IsBusy = false;
                return;
            }

            if (string.IsNullOrWhiteSpace(debtor.Email!))
            {
                await _services.App.DisplayMessage("Blank user email", OkayLevel.Error);
                IsBusy = false;
                return;
            }

            try
            {
                await AssumeDebtorInNewTab(debtor);
                await _services.App.NavigateToPageAsync("debtor-summary");
            }
            catch (Exception e)
            {
                await _services.App.DisplayMessage($"{debtor.Email} {e.Message}", OkayLevel.Error);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Creates an application-form link for the debtor, copies its token to the clipboard, and
        /// names the debtor in the success message.
        /// </summary>
        private async Task GenerateAppFormLink(ReviveDebtorDto debtor)
        {
            IsBusy = true;

            if (string.IsNullOrWhiteSpace(debtor.Email!))
            {
                await _services.App.DisplayMessage("Blank user email", OkayLevel.Error);
                IsBusy = false;
                return;
            }

            try
            {
                TokenDto response = await _services.AdminClient.CreateAppFormLink(debtor);
                await _services.Javascript.SetClipboard(response.Token!);
                await _services.App.DisplayMessage($"Invite Link for {debtor.FullName()} copied to clipboard.", OkayLevel.Success);
            }
            catch (Exception e)
            {
                await _services.App.DisplayMessage(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Downloads the application-form PDF first. Only when that export's ExportCondition is set
        /// does it request and download a second, bankruptcy-form PDF, and if the first call fails
        /// the second is never tried.
        /// </summary>
        private async Task GetAppFormPDF(ReviveDebtorDto debtor)
        {
            IsBusy = true;

            try
            {
                ExportDto export = await _services.AdminClient.GetAppFormPdf(debtor);

                await _services.Javascript.DownloadFileAs(export.FileName, export.Data);

                if (export.ExportCondition)
                {
                    // Now to export Bankruptcy form
                    ExportDto bankruptcyExport = await _services.AdminClient.GetBankruptcyFormPdf(debtor);
                    await _services.Javascript.DownloadFileAs(bankruptcyExport.FileName, bankruptcyExport.Data);
                }
            }
            catch (Exception e)
            {
                await _services.App.DisplayMessage(e);
            }
            finally
            {
                IsBusy = false;
            }
        }
       
    }
}
