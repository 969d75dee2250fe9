/*
 * Renders the admin engagement page as a hand-built Blazor render tree over the view model held in
 * BindingContext. BuildRenderTree lays out a proposal-package dialog, a header of selected
 * folder-status chips, a filter toolbar and a paged debtor table, and hands each part to a
 * fragment builder in this class. The page keeps almost no state of its own. Search text, filter
 * selections, the busy flag, dialog visibility and the proposal package all live on the view
 * model. Most buttons either open external links or call view-model methods and commands. Each
 * debtor row carries admin links and actions, a status cell whose folder-status chip can open the
 * proposal dialog, and an optional folder-summary child row.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Constants;
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.UI;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.AdminControls;
using Prilaren.Client.Portal.Components;
using Prilaren.Client.Portal.Components.Table;
using Prilaren.Client.Portal.Controls;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Portal.Pages;
using Prilaren.Client.Portal.ViewModels;
using Prilaren.Client.Services;
using Humanizer;
using Jacko1394.Extensions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prilaren.Client.Portal.AdminPages;


/// <summary>
/// Access is limited to users in the cst or admin role, and the page renders inside AdminLayout.
/// BindingContext, used throughout, is the EngagementViewModel given as the base page's type
/// argument.
/// </summary>
[Authorize(Roles = "cst,admin")]
[Route("/admin/engagement")]
[Layout(typeof(AdminLayout))]
public class Engagement : BaseBlazorPage<EngagementViewModel>
{
    /// <summary>
    /// Inserted into both contact-page URLs built in AdminAccessButtons, ahead of either the
    /// contact id or the email path segment.
    /// </summary>
    private const string HubSpotPortalId = "HUBSPOT_PORTAL_ID";

    /// <summary>
    /// Opened in a new tab by the file-plus button at the end of the toolbar.
    /// </summary>
    private const string InternalAssessmentFormUrl = "https://forms.assessment.example/internal-assessment-form";

    /// <summary>
    /// Its selectors target small filled button groups, which is how each row's Admin Access cell
    /// is set up. It enlarges those icons and sets their padding and label height.
    /// </summary>
    private const string IconButtonStyle = "<style>\n    .mud-button-group-root.mud-button-group-filled-size-small .mud-button-root.mud-icon-button .mud-icon-root {\n        font-size: 1.4rem;\n    }\n    .mud-icon-button-label {\n        height: 22.75px;\n    }\n    .mud-button-group-root.mud-button-group-filled-size-small .mud-button-root.mud-icon-button {\n        padding: 6px 10px;\n    }\n</style>\n\n";

    /// <summary>
    /// SVG markup passed to MudIconButton as its Icon, in place of a font-icon class name, for the
    /// folder button shown when a debtor has a SharePoint link.
    /// </summary>
    private const string SharePointIcon = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<!-- Generator: Adobe Illustrator 23.0.1, SVG Export Plug-In . SVG Version: 6.00 Build 0)  -->\n<!DOCTYPE svg PUBLIC \"-//W3C//DTD SVG 1.1//EN\" \"http://www.w3.org/Graphics/SVG/1.1/DTD/svg11.dtd\" [\n<!ENTITY ns_extend \"http://ns.adobe.com/Extensibility/1.0/\">\n<!ENTITY ns_ai \"http://ns.adobe.com/AdobeIllustrator/10.0/\">\n<!ENTITY ns_graphs \"http://ns.adobe.com/Graphs/1.0/\">\n<!ENTITY ns_vars \"http://ns.adobe.com/Variables/1.0/\">\n<!ENTITY ns_imrep \"http://ns.adobe.com/ImageReplacement/1.0/\">\n<!ENTITY ns_sfw \"http://ns.adobe.com/SaveForWeb/1.0/\">\n<!ENTITY ns_custom \"http://ns.adobe.com/GenericCustomNamespace/1.0/\">\n<!ENTITY ns_adobe_xpath \"http://ns.adobe.com/XPath/1.0/\">\n]>\n<svg version=\"1.1\" id=\"Livello_1\"\n\txmlns:x=\"&ns_extend;\"\n\txmlns:i=\"&ns_ai;\"\n\txmlns:graph=\"&ns_graphs;\"\n\txmlns=\"http://www.w3.org/2000/svg\"\n\txmlns:xlink=\"http://www.w3.org/1999/xlink\" x=\"0px\" y=\"0px\" viewBox=\"0 0 1992.333 1946\" enable-background=\"new 0 0 1992.333 1946\" xml:space=\"preserve\">\n\t<metadata>\n\t\t<sfw xmlns=\"&ns_sfw;\">\n\t\t\t<slices></slices>\n\t\t\t<sliceSourceBounds bottomLeftOrigin=\"true\" height=\"1946\" width=\"1992.333\" x=\"-995.333\" y=\"-949\"></sliceSourceBounds>\n\t\t</sfw>\n\t</metadata>\n\t<circle fill=\"#036C70\" cx=\"1019.333\" cy=\"556\" r=\"556\"/>\n\t<circle fill=\"#1A9BA1\" cx=\"1482.667\" cy=\"1065.667\" r=\"509.667\"/>\n\t<circle fill=\"#37C6D0\" cx=\"1088.833\" cy=\"1552.167\" r=\"393.833\"/>\n\t<path opacity=\"0.1\" enable-background=\"new    \" d=\"M1112,501.79v988.753c-0.23,34.357-21.05,65.222-52.82,78.303\n\tc-10.116,4.279-20.987,6.484-31.97,6.487H695.463c-0.463-7.877-0.463-15.29-0.463-23.167c-0.154-7.734,0.155-15.47,0.927-23.167\n\tc8.48-148.106,99.721-278.782,235.837-337.77v-86.18c-302.932-48.005-509.592-332.495-461.587-635.427\n\tc0.333-2.098,0.677-4.195,1.034-6.289c2.306-15.626,5.556-31.099,9.73-46.333h546.27C1073.964,417.178,1111.822,455.036,1112,501.79\n\tz\"/>\n\t<path opacity=\"0.2\" enable-background=\"new    \" d=\"M980.877,463.333H471.21c-51.486,302.386,151.908,589.256,454.293,640.742\n\tc9.156,1.559,18.35,2.888,27.573,3.986c-143.633,68.11-248.3,261.552-257.196,420.938c-0.771,7.697-1.081,15.433-0.927,23.167\n\tc0,7.877,0,15.29,0.463,23.167c0.836,15.574,2.85,31.063,6.023,46.333h279.39c34.357-0.23,65.222-21.05,78.303-52.82\n\tc4.279-10.115,6.485-20.987,6.487-31.970V548.123C1065.443,501.387,1027.613,463.537,980.877,463.333z\"/>\n\t<path opacity=\"0.2\" enable-background=\"new    \" d=\"M980.877,463.333H471.21c-51.475,302.414,151.95,589.297,454.364,640.773\n\tc6.186,1.053,12.389,2.001,18.607,2.844c-139,73.021-239.543,266-248.254,422.05h284.95c46.681-0.353,84.437-38.109,84.79-84.79\n\tV548.123C1065.489,501.369,1027.631,463.511,980.877,463.333z\"/>\n\t<path opacity=\"0.2\" enable-background=\"new    \" d=\"M934.543,463.333H471.21c-48.606,285.482,130.279,560.404,410.977,631.616\n\tC775.901,1216.384,710.711,1368.301,695.927,1529h238.617c46.754-0.178,84.612-38.036,84.79-84.79V548.123\n\tC1019.308,501.306,981.361,463.359,934.543,463.333z\"/>\n\t<linearGradient id=\"SVGID_1_\" gradientUnits=\"userSpaceOnUse\" x1=\"177.0788\" y1=\"1551.0284\" x2=\"842.2545\" y2=\"398.9716\" gradientTransform=\"matrix(1 0 0 -1 0 1948)\">\n\t\t<stop offset=\"0\" style=\"stop-color:#058F92\"/>\n\t\t<stop offset=\"0.5\" style=\"stop-color:#038489\"/>\n\t\t<stop offset=\"1\" style=\"stop-color:#026D71\"/>\n\t</linearGradient>\n\t<path fill=\"url(#SVGID_1_)\" d=\"M84.929,463.333h849.475c46.905,0,84.929,38.024,84.929,84.929v849.475\n\tc0,46.905-38.024,84.929-84.929,84.929H84.929c-46.905,0-84.929-38.024-84.929-84.929V548.262\n\tC0,501.357,38.024,463.333,84.929,463.333z\"/>\n\t<path fill=\"#FFFFFF\" d=\"M379.331,962.621c-19.903-13.202-36.528-30.777-48.604-51.384c-11.701-21.542-17.533-45.781-16.912-70.288\n\tc-1.042-33.181,10.155-65.586,31.46-91.045c22.388-25.49,51.326-44.366,83.678-54.581c36.871-12.136,75.49-18.116,114.304-17.699\n\tc51.043-1.865,102.015,5.272,150.583,21.082v106.567c-21.103-12.784-44.088-22.166-68.11-27.8\n\tc-26.065-6.392-52.81-9.597-79.647-9.545c-28.3-1.039-56.419,4.913-81.871,17.329c-19.65,8.475-32.392,27.807-32.433,49.206\n\tc-0.08,12.981,4.907,25.481,13.9,34.843c10.622,11.037,23.187,20.021,37.067,26.503c15.444,7.691,38.611,17.916,69.5,30.673\n\tc3.401,1.075,6.716,2.407,9.915,3.985c30.401,11.881,59.729,26.344,87.663,43.229c21.154,13.043,38.908,30.924,51.801,52.171\n\tc13.218,24.085,19.625,51.315,18.533,78.767c1.509,34.066-8.913,67.591-29.468,94.798c-20.488,25.012-47.88,43.446-78.767,53.005\n\tc-36.329,11.387-74.245,16.892-112.312,16.309c-34.154,0.155-68.258-2.635-101.933-8.34c-28.434-4.653-56.182-12.807-82.612-24.279\n\tv-112.358c25.264,18.043,53.489,31.529,83.4,39.847c29.81,9.289,60.798,14.251,92.018,14.734c28.895,1.83,57.739-4.291,83.4-17.699\n\tc17.976-10.144,28.909-29.358,28.449-49.994c0.12-14.359-5.56-28.158-15.753-38.271c-12.676-12.444-27.352-22.671-43.414-30.256\n\tc-18.533-9.267-45.824-21.483-81.871-36.65C432.618,993.951,405.161,979.594,379.331,962.621z\"/>\n</svg>";

    /// <summary>
    /// SVG markup used as the Icon of the payment dashboard button, which appears only when the
    /// debtor's payment user is set up.
    /// </summary>
    private const string ZaiIcon = "<svg fill=\"none\" xmlns=\"http://www.w3.org/2000/svg\" aria-label=\"Zai\" viewBox=\"0 0 76 76\">\n    <path\n        d=\"M48.748 10.748v15.2L60.8 38 43.374 55.426V5.374L38 0 0 38l27.252 27.252v-15.2L15.2 38l17.426-17.426v50.052L38 76l38-38-27.252-27.252Z\"\n        fill=\"url(#zai-gradient)\"></path>\n    <defs>\n        <linearGradient id=\"zai-gradient\" x1=\"38\" y1=\"76\" x2=\"38\" y2=\"0\" gradientUnits=\"userSpaceOnUse\">\n            <stop stop-color=\"#6738BD\"></stop>\n            <stop offset=\"1\" stop-color=\"#EE3932\"></stop>\n        </linearGradient>\n    </defs>\n</svg>";

    /// <summary>
    /// Header titles for the proposal table. ProposalRow emits its five cells and ProposalFooter
    /// its five footer cells in this same order, so adding or moving a column means changing all
    /// three.
    /// </summary>
    private static readonly string[] ProposalColumns =
    {
        "Account Number",
        "Partner",
        "Creditor Email",
        "Offer Amount",
        "Unsecured Debt"
    };

    /// <summary>
    /// Pairs each sortable debtor column title with the key CustomTableSortLabel sorts on. The keys
    /// differ from what is shown: Name sorts by LastName while the cell shows the full name, and
    /// Status sorts by VariationDate rather than by the chips in the status cell. DebtorRow renders
    /// its cells after Admin Access in this same order.
    /// </summary>
    private static readonly (string Title, Func<ReviveDebtorDto, object> SortBy)[] DebtorColumns =
    {
        ("Name", debtor => debtor.LastName),
        ("Email", debtor => debtor.Email),
        ("Consultant", debtor => debtor.Consultant),
        ("Status Updated", debtor => debtor.DateSetActive),
        ("Status", debtor => debtor.VariationDate)
    };

    /// <summary>
    /// Filled by Blazor's dependency injection before the first render. App supplies the base route
    /// for the hidden link and the warning message for debtors with no folder link.
    /// </summary>
    [Inject]
    private AllServices services { get; set; } = default!;

    /// <summary>
    /// Sequence numbers are fixed literals so the Blazor differ can match frames across renders.
    /// Sections built by helper methods are wrapped in regions, which give each helper its own
    /// numbering from zero without clashing with the numbers used here.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Added as raw markup rather than text so the browser parses it as a style element instead
        // of showing it.
        builder.AddMarkupContent(0, IconButtonStyle);

        builder.OpenComponent<MudDialog>(1);
        builder.AddAttribute(2, "Class", "revive-base-dialog-container");
        // With no header, no close button and backdrop clicks off, the dialog is dismissed through
        // the close button and custom backdrop drawn inside ProposalPackageContent, or by the view
        // model clearing its flag.
        builder.AddAttribute(3, "Options", new DialogOptions
        {
            CloseButton = false,
            FullWidth = true,
            MaxWidth = MaxWidth.Medium,
            BackdropClick = false,
            NoHeader = true
        });
        // Visible and VisibleChanged form a two-way binding. The view model opens the dialog by
        // setting IsOpenProposalPackagePanel, and any change the dialog reports is written back to
        // the same flag.
        builder.AddAttribute(4, "Visible", BindingContext.IsOpenProposalPackagePanel);
        builder.AddAttribute(5, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => BindingContext.IsOpenProposalPackagePanel = value));
        // Method group converted to a RenderFragment, so the content is rebuilt from the current
        // ProposalPackage each time the dialog renders.
        builder.AddAttribute(6, "DialogContent", (RenderFragment)ProposalPackageContent);
        builder.CloseComponent();

        // Main area: a header above a card that holds the toolbar and the debtor table.
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "zalvoro-proposals");

        // The region keeps the header's sequence numbers, which restart at zero, apart from this
        // method's.
        builder.OpenRegion(9);
        BuildHeader(builder);
        builder.CloseRegion();

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "revive-card");

        builder.OpenRegion(12);
        BuildToolbar(builder);
        builder.CloseRegion();

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "debtor-list");
        // Items is the full debtor list and Filter is a per-debtor predicate from the view model.
        // Search and filter changes therefore change which rows show without the list being
        // replaced. IsBusy drives the loading bar.
        builder.OpenComponent<CustomTable<ReviveDebtorDto>>(15);
        builder.AddAttribute(16, "Items", BindingContext.Debtors);
        builder.AddAttribute(17, "Filter", new Func<ReviveDebtorDto, bool>(BindingContext.DebtorsFilter));
        builder.AddAttribute(18, "Loading", BindingContext.IsBusy);
        builder.AddAttribute(19, "LoadingProgressColor", Color.Primary);
        builder.AddAttribute(20, "Hover", true);
        builder.AddAttribute(21, "Dense", true);
        builder.AddAttribute(22, "RowsPerPage", 25);
        builder.AddAttribute(23, "FixedHeader", true);
        builder.AddAttribute(24, "FixedFooter", true);
        builder.AddAttribute(25, "Height", "650px");
        builder.AddAttribute(26, "Elevation", 8);
        builder.AddAttribute(27, "HorizontalScrollbar", true);
        builder.AddAttribute(28, "Bordered", true);
        builder.AddAttribute(29, "Class", "debtorTable");
        builder.AddAttribute(30, "HeaderContent", (RenderFragment)DebtorHeader);
        builder.AddAttribute(31, "RowTemplate", (RenderFragment<ReviveDebtorDto>)DebtorRow);
        // Each row may get a child row with its folder summary. DebtorFolderSummary renders
        // nothing when the debtor has none.
        builder.AddAttribute(32, "ChildRowContent", (RenderFragment<ReviveDebtorDto>)DebtorFolderSummary);
        builder.AddAttribute(33, "PagerContent", (RenderFragment)DebtorPager);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        // Empty anchor, found by its id, that points at the app's loading route in a new tab. The
        // href is plain string concatenation, so BaseRoute must end in a slash: a base ending in
        // /app/ gives /app/loading, while one ending in /app gives /apploading.
        builder.OpenElement(34, "a");
        builder.AddAttribute(35, "id", "destination-link");
        builder.AddAttribute(36, "href", services.App.BaseRoute.ToString() + "loading");
        builder.AddAttribute(37, "target", "_blank");
        builder.CloseElement();
    }

    /// <summary>
    /// Shared by the close button and the custom backdrop. Clearing the flag hides the dialog
    /// through its Visible binding.
    /// </summary>
    private void CloseProposalPackagePanel()
    {
        BindingContext.IsOpenProposalPackagePanel = false;
    }

    /// <summary>
    /// Builds the dialog body from BindingContext.ProposalPackage. Its Debtor and Proposals are
    /// read without null checks, so the package must be set before the dialog content renders.
    /// While IsBusy is true, an overlay covers the dialog and the send button is disabled, so a
    /// second send cannot start while one is running.
    /// </summary>
    private void ProposalPackageContent(RenderTreeBuilder content)
    {
        // Absolute keeps the overlay within the dialog instead of covering the whole page.
        content.OpenComponent<MudOverlay>(0);
        content.AddAttribute(1, "DarkBackground", true);
        content.AddAttribute(2, "Visible", BindingContext.IsBusy);
        content.AddAttribute(3, "Absolute", true);
        content.AddAttribute(4, "ChildContent", (RenderFragment)(overlay =>
        {
            overlay.OpenComponent<Loading>(5);
            overlay.CloseComponent();
        }));
        content.CloseComponent();

        content.OpenElement(6, "div");
        content.AddAttribute(7, "class", "content-container");

        content.OpenElement(8, "div");
        content.AddAttribute(9, "class", "title");
        content.OpenElement(10, "h3");
        content.AddAttribute(11, "style", "color: var(--mud-palette-secondary);");
        // FullName is the same debtor extension used for the name cell in each table row.
        content.AddContent(12, BindingContext.ProposalPackage.Debtor.FullName());
        content.CloseElement();
        content.OpenElement(13, "button");
        content.AddAttribute(14, "class", "revive-dialog-button-close");
        content.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseProposalPackagePanel));
        content.AddMarkupContent(16, "<i class=\"fa-regular fa-circle-xmark\" style=\"color: var(--mud-palette-secondary);\"></i>");
        content.CloseElement();
        content.CloseElement();

        content.OpenElement(17, "div");
        content.AddAttribute(18, "class", "content");
        // Proposals are shown read-only. CustomFooter switches on the footer that holds the column
        // totals.
        content.OpenComponent<MudTable<CreateProposalRequest>>(19);
        content.AddAttribute(20, "Items", BindingContext.ProposalPackage.Proposals);
        content.AddAttribute(21, "Hover", true);
        content.AddAttribute(22, "Dense", true);
        content.AddAttribute(23, "Striped", true);
        content.AddAttribute(24, "RowsPerPage", 25);
        content.AddAttribute(25, "FixedHeader", true);
        content.AddAttribute(26, "FixedFooter", true);
        content.AddAttribute(27, "Elevation", 8);
        content.AddAttribute(28, "HorizontalScrollbar", true);
        content.AddAttribute(29, "Bordered", true);
        content.AddAttribute(30, "Class", "debtorTable");
        content.AddAttribute(31, "HeaderContent", (RenderFragment)ProposalHeader);
        content.AddAttribute(32, "RowTemplate", (RenderFragment<CreateProposalRequest>)ProposalRow);
        content.AddAttribute(33, "CustomFooter", true);
        content.AddAttribute(33, "FooterContent", (RenderFragment)ProposalFooter);
        content.CloseComponent();
        content.CloseElement();

        // Send Proposals calls CreateProposalPackage on the view model, using the proposals listed
        // above.
        content.OpenComponent<CustomButton>(34);
        content.AddAttribute(35, "Disabled", BindingContext.IsBusy);
        content.AddAttribute(36, "Class", "secondary");
        content.AddAttribute(37, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => BindingContext.CreateProposalPackage()));
        content.AddAttribute(38, "ChildContent", (RenderFragment)(button => button.AddMarkupContent(39, "<span>Send Proposals</span>")));
        content.CloseComponent();
        content.CloseElement();

        // Clickable layer inside the dialog content that closes the panel, taking the place of the
        // dialog's own backdrop click, which is turned off in the dialog options.
        content.OpenElement(40, "div");
        content.AddAttribute(41, "class", "custom-backdrop");
        content.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseProposalPackagePanel));
        content.CloseElement();
    }

    /// <summary>
    /// Static because it only reads the fixed column titles. Each pass of the loop reuses the same
    /// sequence numbers, which Blazor accepts inside loops and matches by position.
    /// </summary>
    private static void ProposalHeader(RenderTreeBuilder header)
    {
        foreach (var title in ProposalColumns)
        {
            header.OpenComponent<MudTh>(0);
            header.AddAttribute(1, "ChildContent", (RenderFragment)(th => th.AddMarkupContent(2, $"<span>{title}</span>")));
            header.CloseComponent();
        }
    }

    /// <summary>
    /// Returns one fragment per proposal. AddCell wraps each cell in its own region, so the cell
    /// numbers 0 to 4 passed here only need to differ from each other. The two money columns get
    /// the currency class.
    /// </summary>
    private RenderFragment ProposalRow(CreateProposalRequest proposal) => row =>
    {
        AddCell(row, 0, proposal.AccountNumber);
        AddCell(row, 1, proposal.CreditorEntityName);
        AddCell(row, 2, proposal.CreditorEmail);
        AddCell(row, 3, ClientModelExtensions.ToStringCurrency(proposal.OfferAmount, "$0.00", "C2"), "currency");
        AddCell(row, 4, ClientModelExtensions.ToStringCurrency(proposal.UnsecuredDebt, "$0.00", "C2"), "currency");
    };

    /// <summary>
    /// Adds one total row laid out under the five columns: TOTAL under Account Number, empty cells
    /// under Partner and Creditor Email, then the summed offer and unsecured amounts. For example,
    /// two proposals with offers of 100 and 250 give an offer total of 350.
    /// </summary>
    private void ProposalFooter(RenderTreeBuilder footer)
    {
        footer.OpenComponent<MudTFootRow>(0);
        footer.AddAttribute(1, "ChildContent", (RenderFragment)(row =>
        {
            // Read inside the row fragment, so the totals are worked out again from the current
            // list each time the footer renders.
            var proposals = BindingContext.ProposalPackage.Proposals;

            row.OpenComponent<MudTd>(2);
            row.AddAttribute(3, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudText>(4);
                cell.AddAttribute(5, "Color", Color.Primary);
                cell.AddAttribute(6, "ChildContent", (RenderFragment)(text => text.AddContent(7, "TOTAL")));
                cell.CloseComponent();
            }));
            row.CloseComponent();

            row.OpenComponent<MudTd>(8);
            row.CloseComponent();
            row.OpenComponent<MudTd>(9);
            row.CloseComponent();

            // Decimal sums keep exact cents, and an empty proposal list sums to 0.
            AddTotalCell(row, 10, proposals.Sum(x => x.OfferAmount));
            AddTotalCell(row, 11, proposals.Sum(x => x.UnsecuredDebt));
        }));
        footer.CloseComponent();
    }

    /// <summary>
    /// Opens a region at the caller's sequence number so the fixed inner numbers 0 to 3 never
    /// collide between calls. Class is added only when a class is given. Content is rendered as
    /// text, so a null value leaves the cell empty.
    /// </summary>
    private static void AddCell(RenderTreeBuilder builder, int sequence, object? content, string? cssClass = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTd>(0);
        if (cssClass != null)
        {
            builder.AddAttribute(1, "Class", cssClass);
        }
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(cell => cell.AddContent(3, content)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Same region pattern as AddCell, but the total is wrapped in primary-coloured text and
    /// formatted by GeneralExtensions.ToStringMoney with the C2 format.
    /// </summary>
    private static void AddTotalCell(RenderTreeBuilder builder, int sequence, decimal total)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTd>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<MudText>(2);
            cell.AddAttribute(3, "Class", "currency");
            cell.AddAttribute(4, "Color", Color.Primary);
            cell.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(6, GeneralExtensions.ToStringMoney(total, " - ", "C2"))));
            cell.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Title bar with a spacer that pushes one chip per selected folder status to the right,
    /// keeping the active folder-status filter visible above the table. With nothing selected, the
    /// chip set is empty.
    /// </summary>
    private void BuildHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "header-content");
        builder.AddMarkupContent(2, "<h2 style=\"color: var(--mud-palette-tertiary);\">Engagements</h2>");
        builder.OpenComponent<MudSpacer>(3);
        builder.CloseComponent();
        builder.OpenComponent<MudChipSet<string>>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(chips =>
        {
            foreach (var item in BindingContext.SelectedFolderStatus)
            {
                chips.OpenComponent<MudChip<string>>(6);
                chips.AddAttribute(7, "Style", "margin-left: 6px;");
                chips.AddAttribute(8, "Variant", Variant.Filled);
                chips.AddAttribute(9, "Color", Color.Tertiary);
                // Chips show the status id, while options in the folder-status select show the
                // tenant-specific description and a count.
                chips.AddAttribute(10, "ChildContent", (RenderFragment)(chip => chip.AddContent(11, ModelEnumExtensions.GetStatusId(item.Status))));
                chips.CloseComponent();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Toolbar of three groups: refresh and search controls, three multi-select filters, and a link
    /// to the internal assessment form. Each select writes its selection straight back to the view
    /// model. The search box likewise stores SearchTerm, which the table rows also use for
    /// highlighting.
    /// </summary>
    private void BuildToolbar(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "revive-table-toolbar");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "revive-table-toolbar");
        builder.AddAttribute(4, "style", "flex-direction: unset; flex-wrap: wrap; width: 100%;");

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "revive-table-toolbar");
        builder.AddAttribute(7, "style", "flex-grow: 1; max-width: 500px;");

        builder.OpenComponent<CustomButton>(8);
        builder.AddAttribute(9, "Class", "icon primary");
        // Refresh reloads through the view model; the magnifying-glass button further on calls the
        // same Refresh.
        builder.AddAttribute(10, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => BindingContext.Refresh()));
        builder.AddAttribute(11, "ChildContent", (RenderFragment)(button => button.AddMarkupContent(12, "<i class=\"fa-duotone fa-rotate-right\"></i>")));
        builder.CloseComponent();

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "search-bar-container grey-secondary hide-filter");

        builder.OpenComponent<CustomTextField<string>>(15);
        builder.AddAttribute(16, "Placeholder", "Search...");
        builder.AddAttribute(17, "Immediate", false);
        builder.AddAttribute(18, "Clearable", true);
        builder.AddAttribute(19, "SpellCheck", false);
        builder.AddAttribute(20, "Value", BindingContext.SearchTerm);
        builder.AddAttribute(21, "ValueChanged", EventCallback.Factory.Create<string>(this, value => BindingContext.SearchTerm = value));
        builder.CloseComponent();

        builder.OpenComponent<CustomButton>(22);
        builder.AddAttribute(23, "Class", "icon empty hidden");
        builder.AddAttribute(24, "ChildContent", (RenderFragment)(button => button.AddMarkupContent(25, "<i class=\"fa-solid fa-gear\"></i>")));
        builder.CloseComponent();

        builder.OpenComponent<CustomButton>(26);
        builder.AddAttribute(27, "Class", "icon secondary");
        builder.AddAttribute(28, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => BindingContext.Refresh()));
        builder.AddAttribute(29, "ChildContent", (RenderFragment)(button => button.AddMarkupContent(30, "<i class=\"fa-solid fa-magnifying-glass\"></i>")));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(31, "div");
        builder.AddAttribute(32, "class", "revive-table-toolbar");

        // Consultant filter. Each option shows the name followed by CountActive in brackets, so a
        // consultant with a CountActive of 12 reads Name (12). Consultants flagged IsBad are shown
        // in warning colour.
        builder.OpenComponent<MudSelect<ConsultantLogins>>(33);
        builder.AddAttribute(34, "Placeholder", "All Consultants");
        builder.AddAttribute(35, "Variant", Variant.Outlined);
        builder.AddAttribute(36, "Clearable", true);
        builder.AddAttribute(37, "MultiSelection", true);
        builder.AddAttribute(38, "SelectedValues", BindingContext.SelectedConsultant);
        builder.AddAttribute(39, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<ConsultantLogins>>(this, values => BindingContext.SelectedConsultant = values));
        builder.AddAttribute(40, "ChildContent", (RenderFragment)(select =>
        {
            foreach (var item in BindingContext.Consultants)
            {
                // The label is built once per consultant and captured by the option fragment for
                // both colour branches.
                var label = $"{item.Consultant.Name} ({item.Consultant.CountActive})";
                select.OpenComponent<MudSelectItem<ConsultantLogins>>(41);
                select.AddAttribute(42, "Value", item);
                select.AddAttribute(43, "ChildContent", (RenderFragment)(option =>
                {
                    if (!item.Consultant.IsBad)
                    {
                        option.AddContent(44, label);
                    }
                    else
                    {
                        option.OpenComponent<MudText>(45);
                        option.AddAttribute(46, "Color", Color.Warning);
                        option.AddAttribute(47, "ChildContent", (RenderFragment)(text => text.AddContent(48, label)));
                        option.CloseComponent();
                    }
                }));
                select.CloseComponent();
            }
        }));
        builder.CloseComponent();

        // Folder-status filter. Options read as the status description for its tenant followed by
        // the count, and the chosen values also drive the header chips.
        builder.OpenComponent<MudSelect<FolderStatusCount>>(49);
        builder.AddAttribute(50, "Placeholder", "All Folder Statuses");
        builder.AddAttribute(51, "Variant", Variant.Outlined);
        builder.AddAttribute(52, "Clearable", true);
        builder.AddAttribute(53, "MultiSelection", true);
        builder.AddAttribute(54, "SelectedValues", BindingContext.SelectedFolderStatus);
        builder.AddAttribute(55, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<FolderStatusCount>>(this, values => BindingContext.SelectedFolderStatus = values));
        builder.AddAttribute(56, "ChildContent", (RenderFragment)(select =>
        {
            foreach (var item in BindingContext.FolderStatuses)
            {
                select.OpenComponent<MudSelectItem<FolderStatusCount>>(57);
                select.AddAttribute(58, "Value", item);
                select.AddAttribute(59, "ChildContent", (RenderFragment)(option => option.AddContent(60, $"{ModelExtensions.Description(item.Status, item.Tenant)} ({item.Count})")));
                select.CloseComponent();
            }
        }));
        builder.CloseComponent();

        // Solution filter. Option text is whatever SolutionsCount.ToString returns.
        builder.OpenComponent<MudSelect<SolutionsCount>>(61);
        builder.AddAttribute(62, "Placeholder", "All Solutions");
        builder.AddAttribute(63, "Variant", Variant.Outlined);
        builder.AddAttribute(64, "Clearable", true);
        builder.AddAttribute(65, "MultiSelection", true);
        builder.AddAttribute(66, "SelectedValues", BindingContext.SelectedSolutions);
        builder.AddAttribute(67, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<SolutionsCount>>(this, values => BindingContext.SelectedSolutions = values));
        builder.AddAttribute(68, "ChildContent", (RenderFragment)(select =>
        {
            foreach (var item in BindingContext.Solutions)
            {
                select.OpenComponent<MudSelectItem<SolutionsCount>>(69);
                select.AddAttribute(70, "Value", item);
                select.AddAttribute(71, "ChildContent", (RenderFragment)(option => option.AddContent(72, item.ToString())));
                select.CloseComponent();
            }
        }));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();

        // Href and Target make this button a link that opens the assessment form in a new tab
        // instead of running a handler.
        builder.OpenComponent<CustomButton>(73);
        builder.AddAttribute(74, "Class", "icon primary");
        builder.AddAttribute(75, "Href", InternalAssessmentFormUrl);
        builder.AddAttribute(76, "Target", "_blank");
        builder.AddAttribute(77, "Title", "New Internal Assessment Form");
        builder.AddAttribute(78, "ChildContent", (RenderFragment)(button => button.AddMarkupContent(79, "<i class=\"fa-solid fa-file-circle-plus\"></i>")));
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// Admin Access is a plain heading with no sort, since that column holds buttons. Every other
    /// heading wraps its title in a sort label bound to its key from DebtorColumns. The foreach
    /// variable is captured fresh on each pass, so each lambda sees its own column.
    /// </summary>
    private static void DebtorHeader(RenderTreeBuilder header)
    {
        header.OpenComponent<MudTh>(0);
        header.AddAttribute(1, "ChildContent", (RenderFragment)(th => th.AddMarkupContent(2, "<span>Admin Access</span>")));
        header.CloseComponent();

        foreach (var column in DebtorColumns)
        {
            header.OpenComponent<MudTh>(3);
            header.AddAttribute(4, "ChildContent", (RenderFragment)(th =>
            {
                th.OpenComponent<CustomTableSortLabel<ReviveDebtorDto>>(5);
                th.AddAttribute(6, "SortBy", column.SortBy);
                th.AddAttribute(7, "ChildContent", (RenderFragment)(label => label.AddContent(8, column.Title)));
                th.CloseComponent();
            }));
            header.CloseComponent();
        }
    }

    /// <summary>
    /// Builds one debtor row in header order: the admin button group, then name, email, consultant,
    /// the date the status was set active, and the status cell. Name and email highlight any match
    /// of the current SearchTerm.
    /// </summary>
    private RenderFragment DebtorRow(ReviveDebtorDto debtor) => row =>
    {
        row.OpenComponent<MudTd>(0);
        row.AddAttribute(1, "DataLabel", "Admin Access");
        row.AddAttribute(2, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<MudButtonGroup>(3);
            cell.AddAttribute(4, "Size", Size.Small);
            cell.AddAttribute(5, "Color", Color.Secondary);
            cell.AddAttribute(6, "Variant", Variant.Filled);
            // AdminAccessButtons decides, per debtor, which links and actions go in the group.
            cell.AddAttribute(7, "ChildContent", AdminAccessButtons(debtor));
            cell.CloseComponent();
        }));
        row.CloseComponent();

        row.OpenComponent<MudTd>(8);
        row.AddAttribute(9, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<MudText>(10);
            cell.AddAttribute(11, "title", debtor.FullName());
            cell.AddAttribute(12, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenComponent<MudHighlighter>(13);
                // Long names are cut for display, while the title attribute keeps the full name as
                // a hover tip. Humanizer keeps the result at 32 characters including the ellipsis,
                // so a 40-character name shows its first 29 characters followed by three dots.
                text.AddAttribute(14, "Text", debtor.FullName().Truncate(32, "...", TruncateFrom.Right));
                text.AddAttribute(15, "HighlightedText", BindingContext.SearchTerm);
                text.CloseComponent();
            }));
            cell.CloseComponent();
        }));
        row.CloseComponent();

        row.OpenComponent<MudTd>(16);
        row.AddAttribute(17, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<MudText>(18);
            cell.AddAttribute(19, "title", debtor.Email);
            // An email value containing a semicolon is shown in warning colour. A null email gets
            // the default colour, because the null-conditional result does not equal true.
            cell.AddAttribute(20, "Color", debtor.Email?.Contains(';') == true ? Color.Warning : Color.Default);
            cell.AddAttribute(21, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenComponent<MudHighlighter>(22);
                text.AddAttribute(23, "Text", debtor.Email);
                text.AddAttribute(24, "HighlightedText", BindingContext.SearchTerm);
                text.CloseComponent();
            }));
            cell.CloseComponent();
        }));
        row.CloseComponent();

        row.OpenComponent<MudTd>(25);
        row.AddAttribute(26, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<MudText>(27);
            cell.AddAttribute(28, "ChildContent", (RenderFragment)(text => text.AddContent(29, debtor.Consultant)));
            cell.CloseComponent();
        }));
        row.CloseComponent();

        row.OpenComponent<MudTd>(30);
        row.AddAttribute(31, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<MudText>(32);
            // The format gives the day without a leading zero, the abbreviated month, a four-digit
            // year and 12-hour time with AM or PM, in the current culture.
            cell.AddAttribute(33, "ChildContent", (RenderFragment)(text => text.AddContent(34, debtor.DateSetActive.ToString("d MMM yyyy h:mm tt"))));
            cell.CloseComponent();
        }));
        row.CloseComponent();

        row.OpenComponent<MudTd>(35);
        row.AddAttribute(36, "ChildContent", StatusCell(debtor));
        row.CloseComponent();
    };

    /// <summary>
    /// Which buttons appear depends on three debtor fields: a positive HubSpotVid, a SharePoint
    /// link, and whether the payment user is set up. The PDF, notes and Login buttons are always
    /// present. Link-style buttons open in a new tab.
    /// </summary>
    private RenderFragment AdminAccessButtons(ReviveDebtorDto debtor) => buttons =>
    {
        // A positive HubSpotVid links straight to the contact record. Zero or a negative value
        // falls back to a warning icon that looks the contact up by email instead.
        if (debtor.Id.HubSpotVid > 0)
        {
            buttons.OpenComponent<MudIconButton>(0);
            buttons.AddAttribute(1, "Icon", "fa-brands fa-hubspot");
            buttons.AddAttribute(2, "Target", "_blank");
            buttons.AddAttribute(3, "Href", $"https://app.hubspot.com/contacts/{HubSpotPortalId}/contact/{debtor.Id.HubSpotVid}/");
            buttons.AddAttribute(4, "Style", "text-decoration: none;");
            buttons.CloseComponent();
        }
        else
        {
            buttons.OpenComponent<MudIconButton>(5);
            buttons.AddAttribute(6, "Color", Color.Warning);
            buttons.AddAttribute(7, "Icon", "fa-regular fa-circle-exclamation");
            buttons.AddAttribute(8, "Target", "_blank");
            buttons.AddAttribute(9, "Href", $"https://app.hubspot.com/contacts/{HubSpotPortalId}/contact/email/{debtor.Email}/");
            buttons.CloseComponent();
        }

        // With no folder link, the button shows a warning message through the app service instead
        // of navigating.
        if (debtor.SharePointLink != null)
        {
            buttons.OpenComponent<MudIconButton>(10);
            buttons.AddAttribute(11, "Icon", SharePointIcon);
            buttons.AddAttribute(12, "Target", "_blank");
            buttons.AddAttribute(13, "Href", debtor.SharePointLink);
            buttons.CloseComponent();
        }
        else
        {
            buttons.OpenComponent<MudIconButton>(14);
            buttons.AddAttribute(15, "Icon", "fa-regular fa-file-dashed-line");
            buttons.AddAttribute(16, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => services.App.DisplayMessage("SharePoint folder not setup.", OkayLevel.Warning)));
            buttons.CloseComponent();
        }

        buttons.OpenComponent<MudIconButton>(17);
        buttons.AddAttribute(18, "Title", "Download PDF App Form Data");
        buttons.AddAttribute(19, "Icon", "fa-regular fa-file-pdf");
        // The lambda returns the command's task, so Blazor awaits it and re-renders the page when
        // it finishes. The notes and invite-link buttons work the same way.
        buttons.AddAttribute(20, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => BindingContext.PDFCommand.ExecuteAsync(debtor)));
        buttons.CloseComponent();

        buttons.OpenComponent<MudIconButton>(22);
        buttons.AddAttribute(23, "Title", "Open Details and Notes");
        buttons.AddAttribute(24, "Icon", "fa-regular fa-file-circle-info");
        buttons.AddAttribute(25, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => BindingContext.LoadNotesCommand.ExecuteAsync(debtor)));
        buttons.CloseComponent();

        // Once the payment user exists, the button links to the payment dashboard by IdentityId.
        // Before that, it offers the invite-link command instead.
        if (debtor.IsPaymentUserSetup)
        {
            buttons.OpenComponent<MudIconButton>(27);
            buttons.AddAttribute(28, "Target", "_blank");
            buttons.AddAttribute(29, "Href", $"https://dashboard.hellozai.com/users/{debtor.Id.IdentityId}");
            buttons.AddAttribute(30, "Variant", Variant.Filled);
            buttons.AddAttribute(31, "Icon", ZaiIcon);
            buttons.AddAttribute(32, "Size", Size.Small);
            buttons.CloseComponent();
        }
        else
        {
            buttons.OpenComponent<MudIconButton>(33);
            buttons.AddAttribute(34, "Title", "Copy App Form Invite Link");
            buttons.AddAttribute(35, "Icon", "fa-regular fa-link");
            buttons.AddAttribute(36, "Color", Color.Default);
            buttons.AddAttribute(37, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => BindingContext.GenerateLinkCommand.ExecuteAsync(debtor)));
            buttons.CloseComponent();
        }

        // Login runs AssumeDebtorInNewTabCommand for this row's debtor.
        buttons.OpenComponent<MudButton>(39);
        buttons.AddAttribute(40, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => BindingContext.AssumeDebtorInNewTabCommand.ExecuteAsync(debtor)));
        buttons.AddAttribute(42, "Style", "font-size: 14px;");
        buttons.AddAttribute(43, "ChildContent", (RenderFragment)(button => button.AddContent(44, "Login")));
        buttons.CloseComponent();
    };

    /// <summary>
    /// Status cell in three parts: a 2FA icon from PhoneNumberConfirmed, a solution chip, and the
    /// folder-status chip.
    /// </summary>
    private RenderFragment StatusCell(ReviveDebtorDto debtor) => cell =>
    {
        if (debtor.PhoneNumberConfirmed)
        {
            cell.OpenComponent<MudIcon>(0);
            cell.AddAttribute(1, "Style", "display: inline-block !important; vertical-align: middle;");
            cell.AddAttribute(2, "Color", Color.Primary);
            cell.AddAttribute(3, "Icon", "fa-duotone fa-square-check");
            cell.AddAttribute(4, "Title", "2FA Setup");
            cell.CloseComponent();
        }
        else
        {
            cell.OpenComponent<MudIcon>(5);
            cell.AddAttribute(6, "Style", "display: inline-block !important; vertical-align: middle;");
            cell.AddAttribute(7, "Color", Color.Default);
            cell.AddAttribute(8, "Icon", "fa-duotone fa-square-dashed");
            cell.AddAttribute(9, "Title", "Phone Number not confirmed");
            cell.CloseComponent();
        }

        // The solution is derived once, so the chip's colour and its short text always come from
        // the same value.
        var solution = ModelExtensions.GetDebtorSolution(debtor);
        cell.OpenComponent<MudChip<string>>(10);
        cell.AddAttribute(11, "Variant", Variant.Filled);
        cell.AddAttribute(12, "Color", PortalModelExtensions.GetSolutionColor(solution));
        cell.AddAttribute(13, "Text", ReviveSuggestions.GetShortDescription(solution));
        cell.CloseComponent();

        // With a VariationDate, the folder chip is wrapped in a tooltip that shows that date;
        // otherwise the chip is rendered bare. The two branches use different sequence numbers, so
        // the differ treats them as different frames when a debtor's date appears or disappears.
        if (debtor.VariationDate is DateTime variationDate)
        {
            cell.OpenComponent<MudTooltip>(14);
            cell.AddAttribute(15, "Text", "Became A Customer on " + variationDate.ToString("d MMM yyyy"));
            cell.AddAttribute(16, "Placement", Placement.Bottom);
            cell.AddAttribute(17, "ChildContent", FolderStatusChipFor(debtor));
            cell.CloseComponent();
        }
        else
        {
            cell.AddContent(18, FolderStatusChipFor(debtor));
        }
    };

    /// <summary>
    /// Shared by both branches of StatusCell. The chip's lodge click passes this debtor to
    /// OpenProposalPackageLodgeDialog on the view model.
    /// </summary>
    private RenderFragment FolderStatusChipFor(ReviveDebtorDto debtor) => chip =>
    {
        chip.OpenComponent<FolderStatusChip>(0);
        chip.AddAttribute(1, "Context", debtor);
        chip.AddAttribute(2, "OnClickLodge", EventCallback.Factory.Create<MouseEventArgs>(this, () => BindingContext.OpenProposalPackageLodgeDialog(debtor)));
        chip.CloseComponent();
    };

    /// <summary>
    /// Static child-row fragment. It renders the folder summary control when ClientFolderSummary is
    /// present and nothing otherwise, so rows without one add no markup.
    /// </summary>
    private static RenderFragment DebtorFolderSummary(ReviveDebtorDto debtor) => summary =>
    {
        if (debtor.ClientFolderSummary is not null)
        {
            summary.OpenComponent<AdminControls.ClientFolderSummary>(0);
            summary.AddAttribute(1, "Context", debtor);
            summary.CloseComponent();
        }
    };

    /// <summary>
    /// Pager placed in the table's pager slot with its border removed. The 25-row page size is set
    /// on the table itself.
    /// </summary>
    private static void DebtorPager(RenderTreeBuilder pager)
    {
        pager.OpenComponent<CustomTablePager>(0);
        pager.AddAttribute(1, "Style", "border: 0px;");
        pager.CloseComponent();
    }
}
