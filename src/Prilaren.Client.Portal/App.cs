/*
 * Acts as the application root. It places the MudBlazor theme, dialog, snackbar and popover
 * providers and the StoreInitializer ahead of the Router, so any page the router renders can rely
 * on them. The Router searches this assembly for routes. A matched route renders a
 * NavigationTracker and then an AuthorizeRouteView with MainLayoutRevised as the default layout.
 * That view redirects unauthorized users to login and shows a "Logging In" message with a spinner
 * while authentication is still resolving. An unknown URL renders a not-found page inside
 * LoginLayout.
 */
using Blazor.Analytics.Components;
using Prilaren.Client.Portal.Controls;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Portal.Pages;
using Fluxor.Blazor.Web;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Prilaren.Client.Portal;

public class App : ComponentBase
{
    /// <summary>
    /// The theme is resolved from dependency injection, so a MudTheme must be registered there.
    /// </summary>
    [Inject] private MudTheme theme { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The authentication context is ignored here; any unauthorized result just renders
        // RedirectToLogin.
        RenderFragment<AuthenticationState> notAuthorized = context => content =>
        {
            content.OpenComponent<RedirectToLogin>(0);
            content.CloseComponent();
        };

        RenderFragment authorizing = content =>
        {
            content.OpenComponent<MudText>(0);
            content.AddComponentParameter(1, "Typo", Typo.h5);
            content.AddComponentParameter(2, "Style", "margin: 12px;");
            content.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Logging In...")));
            content.CloseComponent();
            content.OpenComponent<Loading>(4);
            content.CloseComponent();
        };

        RenderFragment<RouteData> found = routeData => content =>
        {
            content.OpenComponent<NavigationTracker>(0);
            content.CloseComponent();

            // AuthorizeRouteView applies the route's authorization requirements. It falls back to
            // DefaultLayout when the page declares no layout.
            content.OpenComponent<AuthorizeRouteView>(1);
            content.AddComponentParameter(2, "RouteData", routeData);
            content.AddComponentParameter(3, "DefaultLayout", typeof(MainLayoutRevised));
            content.AddAttribute(4, "NotAuthorized", notAuthorized);
            content.AddAttribute(5, "Authorizing", authorizing);
            content.CloseComponent();
        };

        RenderFragment notFoundBody = content =>
        {
            // A raw markup image. It is centred by the container's text-align and margins.
            content.AddMarkupContent(0, "<img src=\"img/logo.png\" style=\"max-width: 40%; margin: 0 auto;\">");

            content.OpenComponent<MudText>(1);
            content.AddComponentParameter(2, "Color", Color.Tertiary);
            content.AddComponentParameter(3, "Typo", Typo.h3);
            content.AddComponentParameter(4, "Style", "margin: 12px;");
            content.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Sorry, this page could not be found.")));
            content.CloseComponent();

            content.OpenComponent<MudText>(6);
            content.AddComponentParameter(7, "Typo", Typo.h6);
            content.AddComponentParameter(8, "Style", "color: white;");
            content.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(0, "The page you are looking for doesn't exist, no longer exists or has been moved.")));
            content.CloseComponent();
        };

        RenderFragment notFound = content =>
        {
            // LayoutView applies LoginLayout explicitly, because the not-found path bypasses
            // AuthorizeRouteView and its default layout.
            content.OpenComponent<LayoutView>(0);
            content.AddComponentParameter(1, "Layout", typeof(LoginLayout));
            content.AddAttribute(2, "ChildContent", (RenderFragment)(layout =>
            {
                layout.OpenComponent<MudContainer>(0);
                layout.AddComponentParameter(1, "MaxWidth", MaxWidth.Medium);
                layout.AddComponentParameter(2, "Style", "text-align: center; margin-top: 10%;");
                layout.AddAttribute(3, "ChildContent", notFoundBody);
                layout.CloseComponent();
            }));
            content.CloseComponent();
        };

        builder.OpenComponent<MudThemeProvider>(0);
        builder.AddComponentParameter(1, "Theme", theme);
        builder.CloseComponent();

        builder.OpenComponent<MudDialogProvider>(2);
        builder.CloseComponent();

        builder.OpenComponent<MudSnackbarProvider>(3);
        builder.CloseComponent();

        builder.OpenComponent<MudPopoverProvider>(4);
        builder.CloseComponent();

        builder.OpenComponent<StoreInitializer>(5);
        builder.CloseComponent();

        builder.OpenComponent<Router>(6);
        builder.AddComponentParameter(7, "AppAssembly", typeof(App).Assembly);
        builder.AddAttribute(8, "Found", found);
        builder.AddAttribute(9, "NotFound", notFound);
        // The render mode frame has to follow the Router's attributes and come before
        // CloseComponent. It makes the Router, and everything it renders, run interactively on
        // WebAssembly.
        builder.AddComponentRenderMode(RenderMode.InteractiveWebAssembly);
        builder.CloseComponent();
    }
}
