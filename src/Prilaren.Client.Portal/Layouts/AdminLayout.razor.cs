/*
 * Builds the admin portal shell in C# with a RenderTreeBuilder: a page title, a MudLayout holding
 * a mini navigation drawer, and a main area that shows the routed page. BuildRenderTree lays out
 * the skeleton and hands the drawer's header and menu to BuildDrawerHeader and BuildNavMenu as
 * RenderFragments, so both run inside the drawer's render pass. Drawer open state lives in
 * BindingContext.DrawerOpen and is written back by both the drawer and the header toggle, which
 * keeps the two in step. Menu sections are wrapped in AuthorizeView role checks, and the
 * environment decides which logos and developer links appear.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Portal.Controls;
using Prilaren.Client.Portal.Pages;
using Prilaren.Client.Portal.ViewModels;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using MudBlazor;

namespace Prilaren.Client.Portal.Layouts;

[Authorize(Roles = "admin")]
public class AdminLayout : BaseBlazorLayout<MenuViewModel>
{
    [Inject] private IAdminClient client { get; set; }
    /// <summary>
    /// Read only for BackendUrl, which prefixes the Swagger link in the Admin group.
    /// </summary>
    [Inject] private ReviveConfig config { get; set; }
    /// <summary>
    /// Drives the two environment switches: which logo pair the header shows and whether the
    /// Swagger link is rendered.
    /// </summary>
    [Inject] private IWebAssemblyHostEnvironment env { get; set; }

    /// <summary>
    /// Expansion state for the Debt Agreements group; starting at true means the group renders open
    /// on first load, and ExpandedChanged writes user toggles back here so re-renders keep the
    /// choice.
    /// </summary>
    private bool ExpandRDA { get; set; } = true;
    /// <summary>
    /// Same two-way expansion state, for the Informal Agreements group.
    /// </summary>
    private bool ExpandRPA { get; set; } = true;
    /// <summary>
    /// Same two-way expansion state, for the Temporary Hardship Plans group; the superuser Admin
    /// group has no such field and is left to MudNavGroup's own default.
    /// </summary>
    private bool ExpandZALVORO { get; set; } = true;

    /// <summary>
    /// Sequence numbers are literal constants in source order, including those in the helper
    /// methods (16–58 header, 62–242 menu, 243–247 main), because Blazor's diff matches frames by
    /// them; computing them at runtime or reusing one for a different call site would make updates
    /// patch the wrong elements.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Page-wide CSS: nav links take the secondary palette colour and 16px text, and the
        // .engagement-icon rule shifts the icon of any nav link given that class, which only the
        // Engagement link gets below.
        builder.AddMarkupContent(0,
            "<style>\n" +
            "    .mud-nav-link {\n        color: var(--mud-palette-secondary);\n    }\n" +
            "    .mud-nav-link .mud-nav-link-expand-icon {\n        margin-left: -3px;\n    }\n" +
            "    .engagement-icon .mud-nav-link .mud-icon-root {\n        margin-right: -4px;\n        margin-left: 4px;\n    }\n" +
            "    .mud-nav-link-text {\n        font-size: 16px;\n    }\n" +
            "</style>\n\n");

        // PageTitle sets the browser tab text for every page rendered inside this layout, unless a
        // page sets its own.
        builder.OpenComponent<PageTitle>(1);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(title => title.AddContent(3, "Admin | Brightpath Finance")));
        builder.CloseComponent();
        builder.AddMarkupContent(4, "\n\n");

        builder.OpenComponent<MudLayout>(5);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(layout =>
        {
            // Every piece of the layout sits inside this one div, so the revive-accessor class can
            // scope styles to the whole admin shell.
            layout.OpenElement(7, "div");
            layout.AddAttribute(8, "class", "revive-accessor");

            // Mini variant keeps the drawer as a narrow icon strip when closed instead of hiding
            // it, which is why each nav link carries an icon.
            layout.OpenComponent<MudDrawer>(10);
            layout.AddComponentParameter(11, "Variant", DrawerVariant.Mini);
            layout.AddComponentParameter(12, "Elevation", 5);
            // Open and OpenChanged together form a two-way binding; without the callback, the
            // drawer closing itself would leave DrawerOpen stale and the next render would force
            // it back open.
            layout.AddComponentParameter(13, "Open", BindingContext.DrawerOpen);
            layout.AddComponentParameter(14, "OpenChanged",
                EventCallback.Factory.Create<bool>(this, value => BindingContext.DrawerOpen = value));
            layout.AddAttribute(15, "ChildContent", (RenderFragment)(drawer =>
            {
                drawer.OpenComponent<MudDrawerHeader>(16);
                drawer.AddComponentParameter(17, "Style", "display: initial; padding: 12px 16px;");
                // The method group is converted to a RenderFragment, so BuildDrawerHeader runs
                // with the drawer's child builder, not with the outer builder.
                drawer.AddAttribute(18, "ChildContent", (RenderFragment)BuildDrawerHeader);
                drawer.CloseComponent();
                // Whitespace text nodes such as this one come between sibling components and carry
                // no data.
                drawer.AddMarkupContent(59, "\n\n            ");

                drawer.OpenComponent<MudNavMenu>(60);
                drawer.AddAttribute(61, "ChildContent", (RenderFragment)BuildNavMenu);
                drawer.CloseComponent();
            }));
            layout.CloseComponent();
            layout.AddMarkupContent(243, "\n\n        ");

            layout.OpenComponent<MudMainContent>(244);
            layout.AddComponentParameter(245, "Style", "padding-top: 12px;");
            // Body is the routed page content; it goes inside MudMainContent so the drawer offsets
            // it.
            layout.AddAttribute(246, "ChildContent", (RenderFragment)(main => main.AddContent(247, Body)));
            layout.CloseComponent();

            layout.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Writes a toolbar of two logos and the drawer toggle, then an "Admin Portal" caption; it
    /// shares DrawerOpen with the drawer itself.
    /// </summary>
    private void BuildDrawerHeader(RenderTreeBuilder header)
    {
        header.OpenComponent<MudToolBar>(19);
        header.AddComponentParameter(20, "Gutters", false);
        header.AddAttribute(21, "ChildContent", (RenderFragment)(toolbar =>
        {
            // In any environment except Production the tertiary logo files are used; the if and
            // else branches use separate sequence ranges (22–32 and 33–43) so the diff treats a
            // branch switch as a replace, not an edit.
            if (!env.IsProduction())
            {
                // Both the wide (open-icon) and the compact (closed-icon) logo are always written;
                // nothing in this method picks between them, so only their classes tell them
                // apart.
                toolbar.OpenComponent<MudImage>(22);
                toolbar.AddComponentParameter(23, "Class", "open-icon");
                toolbar.AddComponentParameter(24, "Alt", "Prilaren");
                toolbar.AddComponentParameter(25, "Src", "img/logo-tertiary.png");
                toolbar.AddComponentParameter(26, "Style", "max-width: 140px;");
                toolbar.CloseComponent();
                toolbar.AddMarkupContent(27, "\n                        ");
                toolbar.OpenComponent<MudImage>(28);
                toolbar.AddComponentParameter(29, "Class", "closed-icon");
                toolbar.AddComponentParameter(30, "Alt", "Prilaren");
                toolbar.AddComponentParameter(31, "Src", "img/logo-only-tertiary.png");
                toolbar.AddComponentParameter(32, "Style", "max-width: 40px;");
                toolbar.CloseComponent();
            }
            else
            {
                toolbar.OpenComponent<MudImage>(33);
                toolbar.AddComponentParameter(34, "Class", "open-icon");
                toolbar.AddComponentParameter(35, "Alt", "Prilaren");
                toolbar.AddComponentParameter(36, "Src", "img/logo.png");
                toolbar.AddComponentParameter(37, "Style", "max-width: 140px;");
                toolbar.CloseComponent();
                toolbar.AddMarkupContent(38, "\n                        ");
                toolbar.OpenComponent<MudImage>(39);
                toolbar.AddComponentParameter(40, "Class", "closed-icon");
                toolbar.AddComponentParameter(41, "Alt", "Prilaren");
                toolbar.AddComponentParameter(42, "Src", "img/logo-only.png");
                toolbar.AddComponentParameter(43, "Style", "max-width: 40px;");
                toolbar.CloseComponent();
            }

            // The toggle's Toggled state is the same DrawerOpen value as the drawer's Open, so
            // pressing it opens or closes the drawer, and closing the drawer another way flips the
            // icon back.
            toolbar.OpenComponent<MudToggleIconButton>(44);
            toolbar.AddComponentParameter(45, "Icon", "fa-duotone fa-arrow-right-to-line");
            toolbar.AddComponentParameter(46, "ToggledIcon", "fa-duotone fa-arrow-left-to-line");
            toolbar.AddComponentParameter(47, "Color", Color.Primary);
            toolbar.AddComponentParameter(48, "ToggledColor", Color.Secondary);
            toolbar.AddComponentParameter(49, "Edge", Edge.Start);
            toolbar.AddComponentParameter(50, "Toggled", BindingContext.DrawerOpen);
            toolbar.AddComponentParameter(51, "ToggledChanged",
                EventCallback.Factory.Create<bool>(this, value => BindingContext.DrawerOpen = value));
            toolbar.CloseComponent();
        }));
        header.CloseComponent();
        header.AddMarkupContent(52, "\n                ");

        header.OpenComponent<MudText>(53);
        header.AddComponentParameter(54, "Style", "margin-top: 12px;");
        header.AddComponentParameter(55, "Color", Color.Tertiary);
        // Adds a plain HTML title attribute, so the browser tooltip on the caption reads
        // "Prilaren".
        header.AddAttribute(56, "title", "Prilaren");
        header.AddAttribute(57, "ChildContent", (RenderFragment)(text => text.AddContent(58, "Admin Portal")));
        header.CloseComponent();
    }

    /// <summary>
    /// Writes the menu top to bottom: Search and Account/Logout for every admin, and between them
    /// sections gated by AuthorizeView role lists; the context argument each AuthorizeView passes
    /// is unused, since only role membership matters here.
    /// </summary>
    private void BuildNavMenu(RenderTreeBuilder menu)
    {
        // Search sits outside every AuthorizeView, so it renders for any user who reaches this
        // layout.
        menu.OpenComponent<MudNavLink>(62);
        menu.AddComponentParameter(63, "IconColor", Color.Secondary);
        menu.AddComponentParameter(64, "Icon", "fa-duotone fa-magnifying-glass");
        menu.AddComponentParameter(65, "Href", "admin/search");
        menu.AddAttribute(66, "ChildContent", (RenderFragment)(link => link.AddContent(67, "Search")));
        menu.CloseComponent();
        menu.AddMarkupContent(68, "\n                ");

        // A comma-separated Roles list lets in a user in any one of the listed roles; Partners
        // uses only "dwa".
        menu.OpenComponent<AuthorizeView>(69);
        menu.AddComponentParameter(70, "Roles", "dwa");
        menu.AddAttribute(71, "ChildContent", (RenderFragment<AuthenticationState>)(context => view =>
        {
            view.OpenComponent<MudNavLink>(72);
            view.AddComponentParameter(73, "Href", "admin/partners");
            view.AddComponentParameter(74, "IconColor", Color.Secondary);
            view.AddComponentParameter(75, "Icon", "fa-duotone fa-buildings");
            view.AddAttribute(76, "ChildContent", (RenderFragment)(link => link.AddContent(77, "Partners")));
            view.CloseComponent();
        }));
        menu.CloseComponent();
        menu.AddMarkupContent(78, "\n                ");

        menu.OpenComponent<AuthorizeView>(79);
        // "dwa" is in each role list in this menu except the superuser one, so a dwa user sees
        // Partners, the SMS/Engagement block and all three agreement groups.
        menu.AddComponentParameter(80, "Roles", "cst,dwa");
        menu.AddAttribute(81, "ChildContent", (RenderFragment<AuthenticationState>)(context => view =>
        {
            view.OpenComponent<MudNavLink>(82);
            // This inline colour repeats what the .mud-nav-link rule already sets.
            view.AddComponentParameter(83, "Style", "color: var(--mud-palette-secondary);");
            view.AddComponentParameter(84, "Href", "admin/sms");
            view.AddComponentParameter(85, "IconColor", Color.Secondary);
            view.AddComponentParameter(86, "Icon", "fa-duotone fa-message-sms");
            view.AddAttribute(87, "ChildContent", (RenderFragment)(link => link.AddContent(88, "SMS Responses")));
            view.CloseComponent();
            view.AddMarkupContent(89, "\n                    ");

            view.OpenComponent<MudNavLink>(90);
            view.AddComponentParameter(91, "Href", "admin/engagement");
            view.AddComponentParameter(92, "IconColor", Color.Secondary);
            view.AddComponentParameter(93, "Icon", "fa-duotone fa-user-plus");
            // engagement-icon matches the scoped CSS rule at the top, shifting this link's icon
            // 4px right with a -4px right margin.
            view.AddComponentParameter(94, "Class", "engagement-icon");
            view.AddAttribute(95, "ChildContent", (RenderFragment)(link => link.AddContent(96, "Engagement")));
            view.CloseComponent();
            view.AddMarkupContent(97, "\n                    ");

            // The Letters of Authority link is passed to FeatureFlag as its child, with a selector
            // reading CC2Loa from the flag set, so showing it also depends on that component
            // beyond the cst/dwa role check.
            view.OpenComponent<FeatureFlag>(98);
            view.AddComponentParameter(99, "Flag", new Func<ReviveFeatureFlag, bool>(x => x.CC2Loa));
            view.AddAttribute(100, "ChildContent", (RenderFragment)(flag =>
            {
                flag.OpenComponent<MudNavLink>(101);
                flag.AddComponentParameter(102, "IconColor", Color.Secondary);
                flag.AddComponentParameter(103, "Icon", "fa-duotone fa-file");
                flag.AddComponentParameter(104, "Href", "admin/letters-of-authority");
                flag.AddAttribute(105, "ChildContent", (RenderFragment)(link => link.AddContent(106, "Letters of Authority")));
                flag.CloseComponent();
            }));
            view.CloseComponent();
        }));
        menu.CloseComponent();
        menu.AddMarkupContent(107, "\n\n                ");

        menu.OpenComponent<AuthorizeView>(108);
        // Roles here are css or dwa; role names are matched as written, so each of "css", "cssds"
        // and "cst" is a distinct role.
        menu.AddComponentParameter(109, "Roles", "css,dwa");
        menu.AddAttribute(110, "ChildContent", (RenderFragment<AuthenticationState>)(context => view =>
        {
            view.OpenComponent<MudNavGroup>(111);
            view.AddComponentParameter(112, "IconColor", Color.Primary);
            view.AddComponentParameter(113, "Title", "Debt Agreements");
            view.AddComponentParameter(114, "Icon", "fa-duotone fa-cloud-check");
            // Expanded plus ExpandedChanged bind the group to ExpandRDA, so the open or closed
            // state persists across re-renders of this layout.
            view.AddComponentParameter(115, "Expanded", ExpandRDA);
            view.AddComponentParameter(116, "ExpandedChanged",
                EventCallback.Factory.Create<bool>(this, value => ExpandRDA = value));
            view.AddAttribute(117, "ChildContent", (RenderFragment)(group =>
            {
                group.OpenComponent<MudNavLink>(118);
                group.AddComponentParameter(119, "Href", "admin/debt-agreements");
                group.AddComponentParameter(120, "IconColor", Color.Info);
                group.AddComponentParameter(121, "Icon", "fa-duotone fa-user-shield");
                group.AddAttribute(122, "ChildContent", (RenderFragment)(link => link.AddContent(123, "Active Customers")));
                group.CloseComponent();
                group.AddMarkupContent(124, "\n                        ");

                group.OpenComponent<MudNavLink>(125);
                // The ADA and ADAIS links lead to their own debt-agreements routes under admin/ada
                // and admin/adais rather than filtering the Active Customers page.
                group.AddComponentParameter(126, "Href", "admin/ada/debt-agreements");
                group.AddComponentParameter(127, "IconColor", Color.Info);
                group.AddComponentParameter(128, "Icon", "fa-duotone fa-square-2");
                group.AddAttribute(129, "ChildContent", (RenderFragment)(link => link.AddContent(130, "ADA")));
                group.CloseComponent();
                group.AddMarkupContent(131, "\n                        ");

                group.OpenComponent<MudNavLink>(132);
                group.AddComponentParameter(133, "Href", "admin/adais/debt-agreements");
                group.AddComponentParameter(134, "IconColor", Color.Info);
                group.AddComponentParameter(135, "Icon", "fa-duotone fa-square-3");
                group.AddAttribute(136, "ChildContent", (RenderFragment)(link => link.AddContent(137, "ADAIS")));
                group.CloseComponent();
                group.AddMarkupContent(138, "\n                        ");

                group.OpenComponent<MudNavLink>(139);
                group.AddComponentParameter(140, "Href", "admin/accounts/debt-agreements");
                group.AddComponentParameter(141, "IconColor", Color.Info);
                group.AddComponentParameter(142, "Icon", "fa-duotone fa-credit-card");
                group.AddAttribute(143, "ChildContent", (RenderFragment)(link => link.AddContent(144, "Debtor Accounts")));
                group.CloseComponent();
            }));
            view.CloseComponent();
        }));
        menu.CloseComponent();
        menu.AddMarkupContent(145, "\n                ");

        menu.OpenComponent<AuthorizeView>(146);
        // Gated on cssds or dwa, and bound to ExpandRPA for the same expand persistence as the
        // Debt Agreements group.
        menu.AddComponentParameter(147, "Roles", "cssds,dwa");
        menu.AddAttribute(148, "ChildContent", (RenderFragment<AuthenticationState>)(context => view =>
        {
            view.OpenComponent<MudNavGroup>(149);
            view.AddComponentParameter(150, "IconColor", Color.Warning);
            view.AddComponentParameter(151, "Title", "Informal Agreements");
            view.AddComponentParameter(152, "Icon", "fa-duotone fa-fire-flame");
            view.AddComponentParameter(153, "Expanded", ExpandRPA);
            view.AddComponentParameter(154, "ExpandedChanged",
                EventCallback.Factory.Create<bool>(this, value => ExpandRPA = value));
            view.AddAttribute(155, "ChildContent", (RenderFragment)(group =>
            {
                group.OpenComponent<MudNavLink>(156);
                group.AddComponentParameter(157, "Href", "admin/informal-agreements");
                group.AddComponentParameter(158, "IconColor", Color.Info);
                group.AddComponentParameter(159, "Icon", "fa-duotone fa-user-shield");
                group.AddAttribute(160, "ChildContent", (RenderFragment)(link => link.AddContent(161, "Active Customers")));
                group.CloseComponent();
                group.AddMarkupContent(162, "\n                        ");

                group.OpenComponent<MudNavLink>(163);
                group.AddComponentParameter(164, "Href", "admin/accounts/informal-agreements");
                group.AddComponentParameter(165, "IconColor", Color.Info);
                group.AddComponentParameter(166, "Icon", "fa-duotone fa-credit-card");
                group.AddAttribute(167, "ChildContent", (RenderFragment)(link => link.AddContent(168, "Debtor Accounts")));
                group.CloseComponent();
            }));
            view.CloseComponent();
        }));
        menu.CloseComponent();
        menu.AddMarkupContent(169, "\n\n                ");

        menu.OpenComponent<AuthorizeView>(170);
        // Only dwa may see the hardship plan group; its two links follow the same proposals plus
        // debtor accounts layout as the other agreement groups.
        menu.AddComponentParameter(171, "Roles", "dwa");
        menu.AddAttribute(172, "ChildContent", (RenderFragment<AuthenticationState>)(context => view =>
        {
            view.OpenComponent<MudNavGroup>(173);
            view.AddComponentParameter(174, "IconColor", Color.Error);
            view.AddComponentParameter(175, "Title", "Temporary Hardship Plans");
            view.AddComponentParameter(176, "Icon", "fa-duotone fa-sensor-triangle-exclamation");
            view.AddComponentParameter(177, "Expanded", ExpandZALVORO);
            view.AddComponentParameter(178, "ExpandedChanged",
                EventCallback.Factory.Create<bool>(this, value => ExpandZALVORO = value));
            view.AddAttribute(179, "ChildContent", (RenderFragment)(group =>
            {
                group.OpenComponent<MudNavLink>(180);
                group.AddComponentParameter(181, "Href", "admin/temporary-hardship-plans");
                group.AddComponentParameter(182, "IconColor", Color.Info);
                group.AddComponentParameter(183, "Icon", "fa-duotone fa-user-plus");
                group.AddAttribute(184, "ChildContent", (RenderFragment)(link => link.AddContent(185, "Proposals")));
                group.CloseComponent();
                group.AddMarkupContent(186, "\n                        ");

                group.OpenComponent<MudNavLink>(187);
                group.AddComponentParameter(188, "Href", "admin/accounts/temporary-hardship-plans");
                group.AddComponentParameter(189, "IconColor", Color.Info);
                group.AddComponentParameter(190, "Icon", "fa-duotone fa-credit-card");
                group.AddAttribute(191, "ChildContent", (RenderFragment)(link => link.AddContent(192, "Debtor Accounts")));
                group.CloseComponent();
            }));
            view.CloseComponent();
        }));
        menu.CloseComponent();
        menu.AddMarkupContent(193, "\n\n                ");

        menu.OpenComponent<AuthorizeView>(194);
        // Superuser is the only role listed here; a dwa user who is not also a superuser gets no
        // Admin group.
        menu.AddComponentParameter(195, "Roles", "superuser");
        menu.AddAttribute(196, "ChildContent", (RenderFragment<AuthenticationState>)(context => view =>
        {
            view.OpenComponent<MudNavGroup>(197);
            view.AddComponentParameter(198, "IconColor", Color.Error);
            view.AddComponentParameter(199, "Title", "Admin");
            view.AddComponentParameter(200, "Icon", "fa-duotone fa-unlock");
            // No Expanded binding is set, so this group's open state is not tracked by the layout.
            view.AddAttribute(201, "ChildContent", (RenderFragment)(group =>
            {
                group.OpenComponent<MudNavLink>(202);
                group.AddComponentParameter(203, "IconColor", Color.Info);
                group.AddComponentParameter(204, "Icon", "fa-duotone fa-laptop-code");
                group.AddComponentParameter(205, "Href", "admin/super");
                group.AddAttribute(206, "ChildContent", (RenderFragment)(link => link.AddContent(207, "Config")));
                group.CloseComponent();
                group.AddMarkupContent(208, "\n                        ");

                group.OpenComponent<MudNavLink>(209);
                group.AddComponentParameter(210, "IconColor", Color.Info);
                group.AddComponentParameter(211, "Icon", "fa-duotone fa-clock");
                // This link has an OnClick and a Target but no Href; what opens is left to
                // BindingContext.LoadHangfire, and Target has no page URL here to apply to.
                group.AddComponentParameter(212, "Target", "_blank");
                group.AddComponentParameter(213, "OnClick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => BindingContext.LoadHangfire()));
                group.AddAttribute(214, "ChildContent", (RenderFragment)(link => link.AddContent(215, "Scheduled Tasks")));
                group.CloseComponent();

                // The Swagger link exists only outside Production; in Production its sequence
                // numbers 216–222 are just never emitted.
                if (!env.IsProduction())
                {
                    group.OpenComponent<MudNavLink>(216);
                    group.AddComponentParameter(217, "IconColor", Color.Info);
                    group.AddComponentParameter(218, "Icon", "fa-duotone fa-code");
                    group.AddComponentParameter(219, "Target", "_blank");
                    // Built by plain string concatenation, so a BackendUrl ending in "/" yields a
                    // double slash before swagger.
                    group.AddComponentParameter(220, "Href", config.BackendUrl + "/swagger");
                    group.AddAttribute(221, "ChildContent", (RenderFragment)(link => link.AddContent(222, "Brightpath API")));
                    group.CloseComponent();
                }

                group.OpenComponent<MudNavLink>(223);
                group.AddComponentParameter(224, "IconColor", Color.Info);
                group.AddComponentParameter(225, "Icon", "fa-duotone fa-file-code");
                group.AddComponentParameter(226, "Href", "admin/log");
                group.AddAttribute(227, "ChildContent", (RenderFragment)(link => link.AddContent(228, "Prilaren Logs")));
                group.CloseComponent();
            }));
            view.CloseComponent();
        }));
        menu.CloseComponent();
        menu.AddMarkupContent(229, "\n\n                ");

        // The leading slash makes this href root-relative, while the other links resolve against
        // the document's base URI; the two match only when the app is hosted at the site root.
        menu.OpenComponent<MudNavLink>(230);
        menu.AddComponentParameter(231, "IconColor", Color.Secondary);
        menu.AddComponentParameter(232, "Icon", "fa-duotone fa-user");
        menu.AddComponentParameter(233, "Href", "/admin/manageaccount");
        menu.AddAttribute(234, "ChildContent", (RenderFragment)(link => link.AddContent(235, "Account")));
        menu.CloseComponent();
        menu.AddMarkupContent(236, "\n                ");

        menu.OpenComponent<MudNavLink>(237);
        menu.AddComponentParameter(238, "IconColor", Color.Secondary);
        menu.AddComponentParameter(239, "Icon", "fa-duotone fa-right-from-bracket");
        // Logout is a click handler with no Href, so the link itself navigates nowhere and any
        // redirect after sign-out is up to BindingContext.UserLogout.
        menu.AddComponentParameter(240, "OnClick",
            EventCallback.Factory.Create<MouseEventArgs>(this, () => BindingContext.UserLogout()));
        menu.AddAttribute(241, "ChildContent", (RenderFragment)(link => link.AddContent(242, "Logout")));
        menu.CloseComponent();
    }
}
