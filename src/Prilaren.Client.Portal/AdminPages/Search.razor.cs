/*
 * Admin-only search page, shown in the admin layout, that finds contacts through two admin client
 * searches and lets an admin act on a result. Pressing Enter or calling DoSearch trims the term in
 * the shared SearchRequest, fills Results from the identity search and then appends the Prilaren
 * search. AssumeUserSearch and RelinkToClientFolder each reject a blank email first, then call a
 * service and report success or the caught exception through the app message display. IsBusy stays
 * set while each service call runs.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.AdminControls;
using Prilaren.Client.Portal.Controls;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Services;
using Jacko1394.Extensions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ProtoBuf.Grpc;
using Prilaren.Client.Extensions;

namespace Prilaren.Client.Portal.AdminPages
{
    [Authorize(Roles = "admin")]
    [Layout(typeof(AdminLayout))]
    public partial class Search
    {
        private const string HubSpotPortalId = "HUBSPOT_PORTAL_ID";

        [Inject]
        private AllServices services { get; set; }

        /// <summary>
        /// Kept for the page's lifetime and reused by every search; DoSearch overwrites its
        /// SearchTerm with the trimmed value.
        /// </summary>
        public SearchRequestDto SearchRequest { get; } = new SearchRequestDto();

        /// <summary>
        /// Identity matches come first, with Prilaren matches appended after them.
        /// </summary>
        private List<SearchResultDto> Results { get; } = new List<SearchResultDto>();

        private bool IsBusy { get; set; }

        private void Enter(KeyboardEventArgs e)
        {
            // Only the Enter key starts a search.
            if (e.Key == "Enter")
            {
                DoSearch();
            }
        }

        private async Task DoSearch()
        {
            this.IsBusy = true;

            try
            {
                // A null SearchTerm makes Trim throw, so the catch shows it as a message.
                this.SearchRequest.SearchTerm = this.SearchRequest.SearchTerm.Trim();

                var result = await this.services.AdminClient.SearchIdentity(this.SearchRequest);

                // Cleared only after the identity search succeeds, so a failed call leaves the
                // earlier results listed.
                this.Results.Clear();

                this.Results.AddRange(result);

                // Renders the identity matches before the second search returns; if that search
                // fails, they stay listed.
                this.StateHasChanged();

                result = await this.services.AdminClient.SearchPrilaren(this.SearchRequest);

                this.Results.AddRange(result);
            }
            catch (Exception ex)
            {
                await services.App.DisplayMessage(ex);
            }
            finally
            {
                this.IsBusy = false;
                this.StateHasChanged();
            }
        }

        private async Task AssumeUserSearch(ReviveDebtorDto contact)
        {
            // Checked before IsBusy is set, so a blank email only shows a message.
            if (string.IsNullOrWhiteSpace(contact.Email))
            {
                await this.services.App.DisplayMessage("Blank user email");
                return;
            }

            try
            {
                IsBusy = true;

                await this.services.Users.AdminAssumeUser(contact);

                await this.services.App.DisplayMessage($"Logged in as {contact.Email}", severity: OkayLevel.Success);

                // Reached only after the assume call succeeds; clicks the element with id
                // destination-link.
                await this.services.Javascript.TriggerClick("#destination-link");
            }
            catch (Exception ex)
            {
                await services.App.DisplayMessage(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task RelinkToClientFolder((ReviveDebtorDto contact, int clientFolderId) req)
        {
            if (string.IsNullOrWhiteSpace(req.contact.Email))
            {
                await this.services.App.DisplayMessage("Blank user email");
                return;
            }

            IsBusy = true;

            try
            {
                // Sets the folder id on the contact's own Id before sending, so the contact keeps
                // the new value even if the relink call throws.
                req.contact.Id.ClnFldId = req.clientFolderId;

                await this.services.AdminClient.RelinkAccountClientFolder(req.contact);

                await this.services.App.DisplayMessage($"Reconfigured client folder for {req.contact.Email}", severity: OkayLevel.Warning);
            }
            catch (Exception ex)
            {
                await services.App.DisplayMessage(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
