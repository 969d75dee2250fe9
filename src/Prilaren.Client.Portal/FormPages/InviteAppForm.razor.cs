/*
 * Handles an invite link whose last route segment must parse as a GUID, showing a loading card
 * while OnParametersSetAsync works out what to do with it. If the signed-in user holds the admin
 * role, the GUID is sent as the IdentityId of the account to assume, with no JWT setup. Otherwise
 * the token is exchanged through AppFormClient for a login code and phone number, which go into
 * the user store and local storage before the JWT is opened and the page navigates to setup-login.
 * gRPC failures lead to the login page, every other exception to the forgot page, and IsBusy is
 * cleared in all cases.
 */
using Prilaren.Client.Portal.Layouts;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Prilaren.Abstractions.Dtos;
using Microsoft.Extensions.Logging;
using Prilaren.Client.Services;
using Prilaren.Abstractions.Forms;
using Microsoft.AspNetCore.Authorization;
using Prilaren.Abstractions.Exceptions;
using Prilaren.Client.Portal.Pages;
using Grpc.Core;
using MudBlazor;

namespace Prilaren.Client.Portal.FormPages
{
    [Route("/app-form/{LinkParameter}")]
    [Layout(typeof(LoginLayout))]
    //Link sent out to invited emails sets up the recipient's account then redirects to the setup login page.
    //If an Admin opens the link, the Admin assumes the recipient's account without JWT setup.
    public class InviteAppForm : BaseRevivePage
    {
        /// <summary>
        /// Route value from /app-form/{LinkParameter}. The setter is public so Blazor can bind it,
        /// but the getter is private, so only this page reads it.
        /// </summary>
        [Parameter]
        public string LinkParameter { private get; set; } = default!;

        [Inject] private AllServices services { get; set; } = default!;

        /// <summary>
        /// Renders a fixed logo, message and Loading spinner that depend on no state; the page
        /// exists only to run OnParametersSetAsync and navigate away.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudContainer>(0);
            builder.AddComponentParameter(1, "MaxWidth", MaxWidth.Large);
            builder.AddComponentParameter(2, "Style", "margin: auto;");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCard>(4);
                card.AddComponentParameter(5, "Class", "bigHeadingClip");
                card.AddComponentParameter(6, "Elevation", 25);
                card.AddAttribute(7, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<MudCardContent>(8);
                    content.AddComponentParameter(9, "Style", "padding: 36px 24px; display: flex; flex-direction: column; gap: 12px;");
                    content.AddAttribute(10, "ChildContent", (RenderFragment)(body =>
                    {
                        body.AddMarkupContent(11, "<img src=\"img/logo.png\" style=\"max-width: 45%; margin: 6px auto;\">");
                        body.OpenComponent<MudText>(12);
                        body.AddComponentParameter(13, "Align", Align.Center);
                        body.AddComponentParameter(14, "Color", Color.Info);
                        body.AddComponentParameter(15, "Typo", Typo.h6);
                        body.AddAttribute(16, "ChildContent", (RenderFragment)(text => text.AddContent(17, "Loading your Harbor Account...")));
                        body.CloseComponent();
                        body.OpenComponent<Controls.Loading>(18);
                        body.CloseComponent();
                    }));
                    content.CloseComponent();
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        protected override async Task OnParametersSetAsync()
        {
            try
            {
                // Set before any awaited call and reset only in the finally block, so the early
                // returns in both branches still clear it.
                IsBusy = true;
                services.Logger.LogInformation("Invite link opened");

                //GUID links are tokens for debtor setup, or admin assume debtor
                if (Guid.TryParse(this.LinkParameter, out Guid linkToken))
                {
                    services.Logger.LogInformation("Invite Admin");

                    //Admin is assuming debtor's account
                    if (services.JwtStore.GetCurrentUser().IsInRole("admin"))
                    {
                        // The link token is reused as the IdentityId of the contact to assume;
                        // PageNavigation runs after the assume call and the success message comes
                        // last.
                        await services.Users.AdminAssumeUser
                            (new ReviveContactDto { Id = new IdDto { IdentityId = linkToken } });
                        //users service replaces local storage with the client's account
                        await services.Users.PageNavigation();
                        await services.App.DisplayMessage("Logged in as debtor.", Client.Models.OkayLevel.OK);
                        return;
                    }

                    //Debtor has clicked a link with theor invitation token added in
                    //This sets up an account for them and the server logs them in
                    var response = await services.AppFormClient.InviteLinkSetupAccount
                               (new AppFormInviteDto { Id = linkToken });

                    // A response without Code cannot yield a JWT, so it becomes a ReviveException,
                    // which the general catch handles by routing to the forgot page.
                    if (response.Code == null)
                    {
                        throw new ReviveException("No user login token.");
                    }

                    services.Logger.LogInformation("Invite Debtor");

                    // Creates Contact only if it is absent, then overwrites its phone with the
                    // server's value and its email with the token in N format, 32 hex digits
                    // without hyphens. The store is handed to Credentials.SetStore and persisted
                    // to local storage, both before the JWT is opened.
                    services.Users.Store.Contact ??= new();
                    services.Users.Store.Contact.Phone = response.NewPhoneNumber;
                    services.Users.Store.Contact.Email = linkToken.ToString("N");
                    services.Users.Store.CredentialsSetup = CredentialsSetup.MfAInviteRecorded;
                    await services.Users.Credentials.SetStore(services.Users.Store);
                    await services.Users.UpdateStoreToLocalStorage();
                    //Server response account level JWT setup
                    await services.Users.OpenAndSaveJWT(new TokenDto(response.Code));

                    var page = "setup-login";

                    services.Logger.LogInformation($"Invite Status: {services.Users.Store.CurrentFolderStatus}, Navigating to {page}");

                    await services.App.NavigateToPageAsync(page);
                    return;
                }

                // Reached only when LinkParameter does not parse as a GUID, null or empty
                // included, because both successful branches return earlier.
                throw new ReviveException("Invalid Invite Token");
            }
            catch (Grpc.Core.RpcException rex)
            {
                // This clause must come before the Exception clause, which would also match
                // RpcException; navigation happens first and the error message is shown after it.
                await services.App.NavigateToPageAsync("login");
                await services.App.DisplayMessage(rex, null, Client.Models.OkayLevel.Error);
            }
            catch (Exception ex)
            {
                await services.App.NavigateToPageAsync("forgot");
                await services.App.DisplayMessage(ex, null, Client.Models.OkayLevel.Error);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
