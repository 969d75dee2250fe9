/*
 * Builds the partner portal's layout by hand as a render tree rather than with Razor markup. It
 * renders a page title and a MudLayout that wraps a mini drawer and the main content. The drawer
 * holds the logos, an open/close toggle and the navigation menu. The main content holds the routed
 * page followed by a footer notice and privacy and terms links. DrawerOpen is shared state: the
 * drawer's OpenChanged and the toolbar toggle's ToggledChanged both write it, so the drawer and
 * the toggle stay in agreement. The AddNavGroup, AddNavLink and AddImage helpers wrap each child
 * in a region, so each caller's sequence numbers stay independent of the helper's own.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Interfaces;
using Prilaren.Client.Portal.AdminControls;
using Prilaren.Client.Portal.Controls;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using MudBlazor;

namespace Prilaren.Client.Portal.Layouts;

/// <summary>
/// Roles listed with a comma are alternatives, so a user in either the creditor or the dwa role may
/// use pages under this layout.
/// </summary>
[Authorize(Roles = "creditor,dwa")]
public class PartnerLayout : LayoutComponentBase
{
    /// <summary>
    /// Added with no value to the wrapper div and to the header div, so styles keyed to this
    /// attribute match elements that this class builds in code.
    /// </summary>
    private const string ScopeAttribute = "b-sphks0y609";

    private const string SiteTitle = "Contoso Lending";

	[Inject]
	private AllServices services { get; set; }
    [Inject]
    private IJwtStore jwt { get; set; }
    [Inject]
    private UserManager user { get; set; }

    [Inject]
    private IWebAssemblyHostEnvironment env { get; set; }


    /// <summary>
    /// Starts false; OnInitializedAsync sets it from the window width. Because that method awaits a
    /// JavaScript call, the first render can happen before the width is known, so the drawer may
    /// first appear closed.
    /// </summary>
    private bool DrawerOpen { get; set; }

    /// <summary>
    /// Each group's flag starts true so every group begins expanded. Its ExpandedChanged callback
    /// writes the flag back, so the state survives later re-renders.
    /// </summary>
    private bool ExpandDA { get; set; } = true;

    private bool ExpandIA { get; set; } = true;

    private bool ExpandZALVORO { get; set; } = true;


    /// <summary>
    /// The width is read only once, so later resizes leave DrawerOpen alone. For example, a width
    /// of 1280 gives a closed drawer, while 1500 or more gives an open one.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        var width = await services.Javascript.GetWindowWidth();
        if (width < 1500)
        {
            DrawerOpen = false;
        }
        else
        {
            DrawerOpen = true;
        }
    }

    /// <summary>
    /// Sequence numbers are fixed literals so the diff can match frames between renders. Each
    /// nested RenderFragment has its own sequence space, which is why inner builders restart at 0.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", TextContent(SiteTitle));
        builder.CloseComponent();

        builder.OpenComponent<MudLayout>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(layout =>
        {
            layout.OpenElement(0, "div");
            layout.AddAttribute(1, "class", "revive-accessor");
            layout.AddAttribute(2, ScopeAttribute);

            layout.OpenComponent<MudDrawer>(3);
            layout.AddComponentParameter(4, "Variant", DrawerVariant.Mini);
            layout.AddComponentParameter(5, "Elevation", 5);
            layout.AddComponentParameter(6, "Open", DrawerOpen);
            // Creating the callback with this as its receiver makes the layout re-render after
            // DrawerOpen changes, so the toggle button picks up the new state.
            layout.AddComponentParameter(7, "OpenChanged", EventCallback.Factory.Create<bool>(this, value => { DrawerOpen = value; }));
            layout.AddAttribute(8, "ChildContent", (RenderFragment)BuildDrawer);
            layout.CloseComponent();

            layout.OpenComponent<MudMainContent>(9);
            layout.AddComponentParameter(10, "Style", "padding-top: 12px; padding-bottom: 24px;");
            layout.AddAttribute(11, "ChildContent", (RenderFragment)BuildMainContent);
            layout.CloseComponent();

            layout.CloseElement();
        }));
        builder.CloseComponent();
    }

    private void BuildDrawer(RenderTreeBuilder drawer)
    {
        drawer.OpenComponent<MudDrawerHeader>(0);
        drawer.AddComponentParameter(1, "Style", "display: initial;");
        drawer.AddAttribute(2, "ChildContent", (RenderFragment)BuildDrawerHeader);
        drawer.CloseComponent();

        drawer.OpenComponent<MudNavMenu>(3);
        drawer.AddAttribute(4, "ChildContent", (RenderFragment)BuildNavMenu);
        drawer.CloseComponent();
    }

    private void BuildDrawerHeader(RenderTreeBuilder header)
    {
        header.OpenComponent<MudToolBar>(0);
        header.AddComponentParameter(1, "Gutters", false);
        header.AddAttribute(2, "ChildContent", (RenderFragment)BuildToolBar);
        header.CloseComponent();

        header.OpenElement(3, "div");
        header.AddAttribute(4, "style", "display: flex; gap: 12px; flex-direction: column; margin-top: 12px;");
        header.AddAttribute(5, ScopeAttribute);
        header.OpenComponent<MudText>(6);
        header.AddComponentParameter(7, "Color", Color.Info);
        header.AddComponentParameter(8, "title", SiteTitle);
        header.AddAttribute(9, "ChildContent", TextContent("Partner Portal"));
        header.CloseComponent();
        header.OpenComponent<AssumeIndicator>(10);
        header.CloseComponent();
        header.CloseElement();
    }

    private void BuildToolBar(RenderTreeBuilder toolbar)
    {
        // Production uses the main logos and every other environment uses the tertiary variants.
        // Both images are always rendered, told apart only by their open-icon and closed-icon
        // classes.
        var production = env.IsProduction();
        AddImage(toolbar, 0, "open-icon", production ? "img/logo.png" : "img/logo-tertiary.png", "max-width: 140px;");
        AddImage(toolbar, 1, "closed-icon", production ? "img/logo-only.png" : "img/logo-only-tertiary.png", "max-width: 40px;");

        toolbar.OpenComponent<MudToggleIconButton>(2);
        toolbar.AddComponentParameter(3, "Icon", "fa-duotone fa-arrow-right-to-line");
        toolbar.AddComponentParameter(4, "ToggledIcon", "fa-duotone fa-arrow-left-to-line");
        toolbar.AddComponentParameter(5, "Color", Color.Primary);
        toolbar.AddComponentParameter(6, "ToggledColor", Color.Secondary);
        toolbar.AddComponentParameter(7, "Edge", Edge.Start);
        toolbar.AddComponentParameter(8, "Toggled", DrawerOpen);
        // Bound to the same DrawerOpen as the drawer's OpenChanged, so clicking the toggle opens
        // or closes the drawer.
        toolbar.AddComponentParameter(9, "ToggledChanged", EventCallback.Factory.Create<bool>(this, value => { DrawerOpen = value; }));
        toolbar.CloseComponent();
    }

    private void BuildNavMenu(RenderTreeBuilder menu)
    {
        menu.OpenComponent<FeatureFlag>(0);
        // The Letters of Authority link is passed as FeatureFlag's child, together with a
        // predicate that reads the CC2Loa flag.
        menu.AddComponentParameter(1, "Flag", (Func<ReviveFeatureFlag, bool>)(flag => flag.CC2Loa));
        menu.AddAttribute(2, "ChildContent", (RenderFragment)(link =>
            AddNavLink(link, 0, Color.Secondary, "fa-duotone fa-file", "/accounts/letters-of-authority", "Letters of Authority")));
        menu.CloseComponent();

        // The groups take sequences 3, 4 and 5 within this fragment. Their Proposals links pass a
        // null href and disabled, so AddNavLink adds Disabled and leaves out Href.
        AddNavGroup(menu, 3, Color.Primary, "fa-duotone fa-cloud-check", "Debt Agreements", ExpandDA, value => { ExpandDA = value; }, links =>
        {
            AddNavLink(links, 0, Color.Secondary, "fa-duotone fa-user-plus", null, "Proposals", disabled: true);
            AddNavLink(links, 1, Color.Secondary, "fa-duotone fa-user-shield", "/accounts/debt-agreements", "Accounts");
        });

        AddNavGroup(menu, 4, Color.Warning, "fa-duotone fa-fire-flame", "Informal Agreements", ExpandIA, value => { ExpandIA = value; }, links =>
        {
            AddNavLink(links, 0, Color.Secondary, "fa-duotone fa-user-plus", null, "Proposals", disabled: true);
            AddNavLink(links, 1, Color.Secondary, "fa-duotone fa-user-shield", "/accounts/informal-agreements", "Accounts");
        });

        // Unlike the two groups above, this group's Proposals link has an href and is not
        // disabled.
        AddNavGroup(menu, 5, Color.Error, "fa-duotone fa-sensor-triangle-exclamation", "Temporary Hardship Plans", ExpandZALVORO, value => { ExpandZALVORO = value; }, links =>
        {
            AddNavLink(links, 0, Color.Secondary, "fa-duotone fa-user-plus", "/temporary-hardship-plans", "Proposals");
            AddNavLink(links, 1, Color.Secondary, "fa-duotone fa-user-shield", "/accounts/temporary-hardship-plans", "Accounts");
        });

        AddNavLink(menu, 6, Color.Info, "fa-duotone fa-circle-info", "tools-tips-faq", "FAQs and Glossary");
        AddNavLink(menu, 7, Color.Info, "fa-duotone fa-user", "manageaccount", "Account");

        // Built inline instead of through AddNavLink because it needs an OnClick handler and the
        // admin-nav-group class, neither of which the helper supports.
        menu.OpenComponent<MudNavLink>(8);
        menu.AddComponentParameter(9, "Class", "admin-nav-group");
        menu.AddComponentParameter(10, "IconColor", Color.Info);
        menu.AddComponentParameter(11, "Icon", "fa-regular fa-right-from-bracket");
        menu.AddComponentParameter(12, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => user.Logout(true)));
        menu.AddAttribute(13, "ChildContent", TextContent("Logout"));
        menu.CloseComponent();
    }

    private void BuildMainContent(RenderTreeBuilder content)
    {
        // The routed page is placed first, so the footer text and the links always follow it.
        content.AddContent(0, Body);

        content.OpenComponent<MudText>(1);
        content.AddComponentParameter(2, "Align", Align.Center);
        content.AddComponentParameter(3, "Style", "color: white; font-weight: 400; margin-top: 24px;");
        content.AddAttribute(4, "ChildContent", TextContent("Liability limited by a scheme approved under professional standards legislation."));
        content.CloseComponent();

        content.OpenComponent<MudBreadcrumbs>(5);
        content.AddComponentParameter(6, "Style", "padding: 6px;");
        // The items come from PortalModelExtensions.PrivacyTermsLinks; the ItemTemplate below
        // decides how each one is drawn.
        content.AddComponentParameter(7, "Items", PortalModelExtensions.PrivacyTermsLinks);
        content.AddAttribute(8, "SeparatorTemplate", (RenderFragment)(separator =>
        {
            separator.OpenComponent<MudText>(0);
            separator.AddComponentParameter(1, "Color", Color.Primary);
            separator.AddAttribute(2, "ChildContent", TextContent("|"));
            separator.CloseComponent();
        }));
        // The cast curries the template: each BreadcrumbItem yields a fragment that renders a
        // MudLink opening item.Href in a new tab, labelled with item.Text.
        content.AddAttribute(9, "ItemTemplate", (RenderFragment<BreadcrumbItem>)(item => link =>
        {
            link.OpenComponent<MudLink>(0);
            link.AddComponentParameter(1, "Color", Color.Tertiary);
            link.AddComponentParameter(2, "Target", "_blank");
            link.AddComponentParameter(3, "Href", item.Href);
            link.AddAttribute(4, "ChildContent", TextContent(item.Text));
            link.CloseComponent();
        }));
        content.CloseComponent();
    }

    private void AddNavGroup(RenderTreeBuilder builder, int sequence, Color iconColor, string icon, string title, bool expanded, Action<bool> expandedChanged, RenderFragment links)
    {
        // The region gives the component its own sequence space starting at 0. The caller's single
        // sequence number then covers the whole group, so several groups can reuse 0 to 6 inside
        // without clashing.
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudNavGroup>(0);
        builder.AddComponentParameter(1, "IconColor", iconColor);
        builder.AddComponentParameter(2, "Icon", icon);
        builder.AddComponentParameter(3, "Title", title);
        builder.AddComponentParameter(4, "Expanded", expanded);
        builder.AddComponentParameter(5, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, expandedChanged));
        builder.AddAttribute(6, "ChildContent", links);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Disabled and Href are added only when needed. Skipping sequences 1 or 2 is allowed because
    /// sequence numbers only need to rise within a region, not be contiguous.
    /// </summary>
    private static void AddNavLink(RenderTreeBuilder builder, int sequence, Color iconColor, string icon, string href, string text, bool disabled = false)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudNavLink>(0);
        if (disabled)
        {
            builder.AddComponentParameter(1, "Disabled", true);
        }
        if (href != null)
        {
            builder.AddComponentParameter(2, "Href", href);
        }
        builder.AddComponentParameter(3, "IconColor", iconColor);
        builder.AddComponentParameter(4, "Icon", icon);
        builder.AddAttribute(5, "ChildContent", TextContent(text));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Every image gets the same fixed Alt text; only the class, source and style differ between
    /// callers.
    /// </summary>
    private static void AddImage(RenderTreeBuilder builder, int sequence, string cssClass, string src, string style)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudImage>(0);
        builder.AddComponentParameter(1, "Class", cssClass);
        builder.AddComponentParameter(2, "Alt", "Prilaren");
        builder.AddComponentParameter(3, "Src", src);
        builder.AddComponentParameter(4, "Style", style);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Turns a plain string into a one-frame fragment, so the text can be passed as ChildContent
    /// wherever a component expects a RenderFragment.
    /// </summary>
    private static RenderFragment TextContent(string text) => builder => builder.AddContent(0, text);
}
