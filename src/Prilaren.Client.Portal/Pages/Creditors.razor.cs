/*
 * Blazor page at /creditors that shows the signed-in user's creditors. On first initialization it
 * records the current route through the dispatcher. It fetches creditors into the shared Store
 * only when the Store holds none, then recalculates the summary. It gathers the distinct outcome
 * descriptions of informal creditors and loads outcome definitions from an embedded JSON resource.
 * ExportCsv turns the same creditor list into a downloadable CSV file.
 */
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.UI;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Portal.Models.PageRouteFlux;
using Jacko1394.Csv;
using Jacko1394.Extensions;
using Jacko1394.Json;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using MudBlazor;
using MvvmHelpers;
using System.Text.Json;

namespace Prilaren.Client.Portal.Pages
{
    [Authorize(Roles = "debtor,admin,tester")]
    [Route("/creditors")]
    #region Namespace Fixes
    [Microsoft.AspNetCore.Components.Layout(typeof(MainLayoutRevised))]
    #endregion
    public partial class Creditors
    {
        [CascadingParameter] public MainLayoutRevised MainLayout { get; set; } = default!;

        public CreditorSummaryDto? CreditorSummary => Store.CreditorSummary;
        public List<string> MyCurrentOutcomes { get; private set; } = new();
        public ObservableRangeCollection<Faq> Definitions { get; } = new();


        protected override void OnInitialized()
        {
            Dispatcher.Dispatch(new SetPageRouteAction(PageRoutes.Creditors));
            base.OnInitialized();
        }
        protected override async Task OnInitializedAsync()
        {
            MainLayout.IsBusy = true;

            try
            {
                // The creditor list lives in the shared Store, so once any page has loaded it,
                // returning here skips the network call.
                if (Store.CreditorSummary.Creditors.Count == 0)
                {
                    var creditors = await Services.AccountClient.GetCreditors();

                    Store.CreditorSummary.Creditors = creditors;
                    // Totals are recalculated right after the list is replaced so that they match
                    // the new creditors and the current tenant.
                    Store.CreditorSummary.DoAllCalculations(Store.Tenant);
                    Services.Logger.LogWarning("creditors loaded in creditors vm");
                }

                // Only InformalCreditorDto entries carry an outcome; other CreditorDto subtypes in
                // the list are skipped here.
                var outcomes = Store.CreditorSummary.Creditors.OfType<InformalCreditorDto>().Select(x => x.Outcome).Distinct().Select(x => x.GetDescription());
                MyCurrentOutcomes.AddRange(outcomes);

                // Reads the embedded resource "outcomes" from the assembly that defines
                // ServiceCollectionExtensionsClient and deserializes it as FAQ entries.
                var raw = await "outcomes".GetEmbeddedStream(typeof(ServiceCollectionExtensionsClient).Assembly).FromJsonAsync<Faq[]>();
                // A null result becomes an empty array, so ReplaceRange just clears Definitions.
                raw = raw ?? Array.Empty<Faq>();
                Definitions.ReplaceRange(raw);
            }
            catch (Exception e)
            {
                Services.Logger.LogError(e, "Creditors OnInitializedAsync Error: ");
                await Services.App.DisplayMessage(e);
            }
            finally
            {
                // The busy flag is cleared whether loading succeeded or failed.
                MainLayout.IsBusy = false;
            }

            await base.OnInitializedAsync();
        }
        protected override Task OnAfterRenderAsync(bool firstRender)
        {
            return Task.CompletedTask;
        }
        public async Task ExportCsv()
        {
            try
            {
                // This uses the page's own busy flag, not the layout's flag used during loading.
                IsBusy = true;
                var csvBytes = await this.CreditorSummary.Creditors.ToCsvBytesAsync();
                // With no contact or no name, lastName is null and the file name starts with
                // "_Creditors_".
                var lastName = Store.Contact?.FullName?.GetFirstLastName().Item2;
                await Services.Javascript.DownloadFileAs($"{lastName}_Creditors_{GeneralExtensions.DateStamp}.csv", csvBytes);
            }
            catch (Exception e)
            {
                await Services.App.DisplayMessage(e,
                    "There was a problem generating your CSV.");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
