/*
 * Shows a role-dependent indicator inside a MudHidden, so it is hidden at the small-and-down
 * breakpoint. The markup is built as a RenderFragment<AuthenticationState> and passed to
 * AuthorizeView as its child content, which makes it render against the current authentication
 * state. For admins it shows an alert for the identity they have assumed, followed by a button
 * back to the admin portal. Debtors see their contact's full name, and creditors see the creditor
 * name. Names come from the injected services' user store, and the admin button reads the current
 * user from the JWT store.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Prilaren.Client.Portal.AdminControls;

public class AssumeIndicator : ComponentBase
{
    [Inject] AllServices services { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        RenderFragment<AuthenticationState> indicator = context => content =>
        {
            // The roles are tested in order (admin, then debtor, then creditor), so a user who
            // holds admin and another role only gets the admin view.
            if (context.User.IsInRole("admin"))
            {
                var ccid = context.TryGetClaimValue("ccid");
                // The company claim wins over the user claim: if both are present, only the
                // company alert is drawn. If neither is present, only the button appears.
                if (ccid is not null)
                {
                    // The sequence numbers are unique constants across all branches. This lets the
                    // renderer diff each branch's frames correctly when the role or claims change
                    // between renders.
                    content.OpenComponent<MudAlert>(0);
                    content.AddComponentParameter(1, "title", ccid);
                    content.AddComponentParameter(2, "Style", "cursor: pointer;");
                    // Clicking the alert opens an external contacts page for this company id in a
                    // new browser tab through a JavaScript interop helper.
                    content.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => services.Javascript.OpenInNewTab($"https://app.hubspot.com/contacts/HUBSPOT_PORTAL_ID/company/{ccid}/")));
                    content.AddComponentParameter(4, "Dense", true);
                    content.AddComponentParameter(5, "Severity", Severity.Info);
                    content.AddComponentParameter(6, "Icon", "fa-light fa-building");
                    // The ?. gives null while CP is unset, so the alert can show only its title
                    // and icon.
                    content.AddAttribute(7, "ChildContent", (RenderFragment)(alert => alert.AddContent(0, services.Users.Store.CP?.CreditorName)));
                    content.CloseComponent();
                }
                else
                {
                    var clnFldId = context.TryGetClaimValue("clnFldId");
                    if (clnFldId is not null)
                    {
                        content.OpenComponent<MudAlert>(8);
                        content.AddComponentParameter(9, "title", clnFldId);
                        content.AddComponentParameter(10, "Dense", true);
                        content.AddComponentParameter(11, "Style", "max-width: 200px;");
                        content.AddComponentParameter(12, "Severity", Severity.Success);
                        content.AddComponentParameter(13, "Icon", "fa-light fa-user");
                        content.AddAttribute(14, "ChildContent", (RenderFragment)(alert => alert.AddContent(0, context.TryGetClaimValue("dn"))));
                        content.CloseComponent();
                    }
                }

                content.OpenComponent<MudButton>(15);
                content.AddComponentParameter(16, "StartIcon", "fa-regular fa-person-walking-arrow-loop-left");
                content.AddComponentParameter(17, "Color", Color.Tertiary);
                content.AddComponentParameter(18, "Variant", Variant.Filled);
                content.AddComponentParameter(19, "Style", "margin-left: 12px;");
                // The callback reads the current user at click time, not at render time.
                content.AddComponentParameter(20, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => services.Users.NavigateAdmin(services.JwtStore.GetCurrentUser())));
                content.AddAttribute(21, "ChildContent", (RenderFragment)(button => button.AddContent(0, "Admin Portal")));
                content.CloseComponent();
            }
            else if (context.User.IsInRole("debtor"))
            {
                content.OpenComponent<MudText>(22);
                content.AddComponentParameter(23, "Color", Color.Secondary);
                content.AddAttribute(24, "ChildContent", (RenderFragment)(text => text.AddContent(0, services.Users.Store.Contact?.FullName)));
                content.CloseComponent();
            }
            else if (context.User.IsInRole("creditor"))
            {
                // The name is read once, so the null check and the lambda below both use the same
                // value.
                var name = services.Users.Store.CP?.CreditorName;
                if (name is not null)
                {
                    content.OpenComponent<MudText>(25);
                    content.AddComponentParameter(26, "Color", Color.Secondary);
                    content.AddComponentParameter(27, "Typo", Typo.h6);
                    content.AddAttribute(28, "ChildContent", (RenderFragment)(text => text.AddContent(0, name)));
                    content.CloseComponent();
                }
            }
        };

        builder.OpenComponent<MudHidden>(0);
        builder.AddComponentParameter(1, "Breakpoint", Breakpoint.SmAndDown);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(hidden =>
        {
            hidden.OpenComponent<AuthorizeView>(0);
            // AuthorizeView has no roles or policy set, so this child content renders only for
            // authenticated users. Anonymous visitors get nothing.
            hidden.AddAttribute(1, "ChildContent", indicator);
            hidden.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
