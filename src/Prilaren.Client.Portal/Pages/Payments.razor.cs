/*
 * Renders the payments page: a table of upcoming scheduled payments, a sortable, paged history of
 * past transactions with a totals footer and a PDF download, and a set of expandable term
 * definitions. On initialization it records the current route, then fills three observable
 * collections from the shared Store, the account client and an embedded JSON resource, keeping the
 * cascaded layout busy while it works. BuildRenderTree writes the markup by hand and hands each
 * section to its own builder method. Small static helpers wrap the repeated MudBlazor pieces,
 * mostly inside render regions so their inner sequence numbers can restart at 0. Both download
 * buttons call GetPdfExport, which sends Store data to the account client and passes the returned
 * file to JavaScript for download.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.UI;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Portal.Models;
using Prilaren.Client.Portal.Models.PageRouteFlux;
using Jacko1394.Extensions;
using Jacko1394.Json;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;
using MvvmHelpers;

namespace Prilaren.Client.Portal.Pages;

/// <summary>
/// Only users in the debtor, admin or tester roles can reach the /payments route, and it renders
/// inside MainLayoutRevised.
/// </summary>
[Authorize(Roles = "debtor,admin,tester")]
[Layout(typeof(MainLayoutRevised))]
[Route("/payments")]
public class Payments : MainLayoutRevised
{
    /// <summary>
    /// Raw style block emitted as markup before the page content; it overrides z-index and left
    /// margin for MudBlazor center-left and center-right tooltips, with different margins when the
    /// popover has flipped.
    /// </summary>
    private const string PageStyles =
        "<style>\n    .mud-tooltip.mud-tooltip-center-right:not([data-mudpopover-flip]), .mud-tooltip.mud-tooltip-center-left[data-mudpopover-flip] {\n        z-index: 1301 !important;\n        margin-left: -10px;\n    }\n\n    .mud-tooltip.mud-tooltip-center-left[data-mudpopover-flip] {\n        margin-left: -20px;\n    }\n</style>\n\n";

    /// <summary>
    /// Tooltip texts for the three toolbar tooltips; each is shown both as the MudTooltip Text
    /// parameter and inside the custom TooltipContent div.
    /// </summary>
    private const string UpcomingTooltip = "This list shows your next 12 scheduled EziDebit payments if applicable.";
    private const string PreviousTooltip = "This list shows all past transactions for your account. The different types of transaction definitions are explained below.";
    private const string DownloadTooltip = "Download transaction history PDF statement.";
    /// <summary>
    /// Custom date pattern shared by the payment, transaction and footer date cells, so a date
    /// renders like "5 Mar 2024".
    /// </summary>
    private const string DateFormat = "d MMM yyyy";
    private const string HeadingStyle = "color: var(--mud-palette-tertiary);";

    /// <summary>
    /// Cascaded from the enclosing layout; OnInitializedAsync toggles its IsBusy flag, so it must
    /// be supplied before initialization runs.
    /// </summary>
    [CascadingParameter]
    public MainLayoutRevised MainLayout { get; set; } = null!;
    /// <summary>
    /// The three collections are created once and never reassigned; ReplaceRange swaps their
    /// contents, and the tables and definition panels read them directly on every render.
    /// </summary>
    public ObservableRangeCollection<TransactionDto> Transactions { get; } = [];
    public ObservableRangeCollection<ScheduledPaymentDto> PaymentList { get; } = [];
    public ObservableRangeCollection<Faq> Definitions { get; } = [];

    /// <summary>
    /// Dispatches the route action synchronously before any async loading starts, then runs the
    /// base initialization.
    /// </summary>
    protected override void OnInitialized()
    {
        Dispatcher.Dispatch(new SetPageRouteAction(PageRoutes.Payments));

        base.OnInitialized();
    }


    /// <summary>
    /// Loading happens in one try block, so the first exception skips every later step; for
    /// example, if the transaction request throws, the definitions are not loaded and the error is
    /// logged and shown to the user.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Sets the busy flag on the cascaded layout, and the finally block clears it again whether
        // loading succeeds or fails.
        MainLayout.IsBusy = true;
        try
        {
            // Scheduled payments come only from the summary already held in Store; no request is
            // made for them here.
            PaymentList.ReplaceRange(Store.EziDebitSummary.ScheduledPayments);
            
            // Uses cached Store transactions when present and calls the account client only when
            // they are null; the fetched list fills the table but is not written back to Store.
            var transactions = Store.Transactions ?? await Services.AccountClient.GetTransactions();
            // A null result leaves the table's previous contents unchanged.
            if (transactions is not null)
            {
                Transactions.ReplaceRange(transactions);
            }
            
            // Reads the embedded resource named "definitions" from the assembly holding
            // ServiceCollectionExtensionsClient and deserializes it as a Definition holding DS and
            // DA sets.
            var definitions = await "definitions".GetEmbeddedStream(typeof(ServiceCollectionExtensionsClient).Assembly).FromJsonAsync<Definition>();
            if (definitions is not null)
            {
                // The tenant decides which set is shown: GarraVio.DS selects DS, and any other
                // tenant selects DA.
                var definition = Store.Tenant == GarraVio.DS
                    ? definitions.DS
                    : definitions.DA;
                
                // A missing set for the chosen tenant gives an empty list, so the definitions
                // section shows only its heading.
                Definitions.ReplaceRange(definition ?? []);
            }
        }
        catch (Exception e)
        {
            Services.Logger.LogError(e, "Payments OnInitializedAsync Error: ", []);
            await Services.App.DisplayMessage(e);
        }
        finally
        {
            MainLayout.IsBusy = false;
        }

        // The base async initialization runs after the finally block, so it starts only once the
        // busy flag is cleared.
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Does no work after rendering and does not call the base override.
    /// </summary>
    protected override Task OnAfterRenderAsync(bool firstRender)
    {
        return Task.CompletedTask;
    }
    
    /// <summary>
    /// Sets this component's own IsBusy, not the cascaded MainLayout's, for the length of the
    /// export.
    /// </summary>
    public async Task GetPdfExport()
    {
        IsBusy = true;
        try
        {
            // The analytics event goes out before the PDF request; if it throws, no PDF is
            // requested and the same error message is shown.
            await Services.SendGAEvent(ReviveEvents.DownloadPdfStatement);

            // The request is built from Store alone: Summary is assumed non-null, a missing
            // contact becomes an empty ContactDto, and missing Store transactions become an empty
            // list.
            var exportDto = await Services.AccountClient.GetPdfInvoice(new TransactionPdfRequestDto
            {
                Tenant = Store.Tenant,
                Summary = Store.Summary!,
                Contact = Store.Contact ?? new ContactDto(),
                Transactions = Store.Transactions ?? []
            });

            // The file name and data from the returned DTO go to the JavaScript interop download
            // helper.
            await Services.Javascript.DownloadFileAs(exportDto.FileName, exportDto.Data);
        }
        catch (Exception e)
        {
            // Any failure while sending the event, generating the file or downloading it is shown
            // with a fixed message and is not logged.
            await Services.App.DisplayMessage(e, "There was a problem generating your PDF.");
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Sequence numbers here are fixed literals; each nested RenderFragment starts its own sequence
    /// space at 0.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, PageStyles);

        builder.OpenComponent<PageTitle>(1);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(title => title.AddContent(0, "Payments | Northwind Recoveries")));
        builder.CloseComponent();

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "appform-container");
        builder.OpenComponent<MudContainer>(5);
        builder.AddComponentParameter(6, "MaxWidth", MaxWidth.Large);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(container =>
        {
            // The grid holds three items: upcoming payments take 4 of 12 columns from md up,
            // previous transactions take 8, and definitions take the full width.
            container.OpenComponent<MudGrid>(0);
            container.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(0);
                grid.AddComponentParameter(1, "xs", 12);
                grid.AddComponentParameter(2, "md", 4);
                grid.AddAttribute(3, "ChildContent", (RenderFragment)BuildUpcomingPayments);
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(4);
                grid.AddComponentParameter(5, "xs", 12);
                grid.AddComponentParameter(6, "md", 8);
                grid.AddAttribute(7, "ChildContent", (RenderFragment)BuildPreviousTransactions);
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(8);
                grid.AddComponentParameter(9, "xs", 12);
                grid.AddComponentParameter(10, "lg", 12);
                grid.AddAttribute(11, "ChildContent", (RenderFragment)BuildDefinitions);
                grid.CloseComponent();
            }));
            container.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Draws a toolbar, then picks the body from the summary status: Active or New shows the table
    /// or an empty-state message, and every other status shows an on-hold notice.
    /// </summary>
    private void BuildUpcomingPayments(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudToolBar>(0);
        builder.AddComponentParameter(1, "Dense", true);
        builder.AddComponentParameter(2, "Gutters", false);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(toolbar =>
        {
            AddTooltip(toolbar, 0, Placement.Top, UpcomingTooltip, "upcoming-tooltip",
                icon => AddIconButton(icon, 0, "fa-duotone fa-calendar-clock"));
            AddHeading(toolbar, 1, "Upcoming Payments");
        }));
        builder.CloseComponent();

        // The check reads Store directly rather than PaymentList, so status and list contents can
        // come from different moments if Store changes after initialization.
        if (Store.EziDebitSummary.StatusCode is CustomerStatusCode.Active or CustomerStatusCode.New)
        {
            if (PaymentList.Count > 0)
            {
                builder.OpenComponent<MudTable<ScheduledPaymentDto>>(4);
                builder.AddComponentParameter(5, "Style", "margin: 12px auto;");
                builder.AddComponentParameter(6, "RowsPerPage", 10);
                builder.AddComponentParameter(7, "Items", PaymentList);
                builder.AddComponentParameter(8, "Hover", true);
                builder.AddComponentParameter(9, "Dense", true);
                builder.AddComponentParameter(10, "Striped", true);
                builder.AddComponentParameter(11, "Outlined", true);
                // Breakpoint.None keeps the table layout at every width, unlike the transactions
                // table, which switches to its stacked layout at Xs.
                builder.AddComponentParameter(12, "Breakpoint", Breakpoint.None);
                builder.AddAttribute(13, "HeaderContent", (RenderFragment)(header =>
                {
                    AddHeader(header, 0, "Payment Date");
                    AddHeader(header, 1, "Amount");
                }));
                // RowTemplate is a curried fragment: MudTable supplies each ScheduledPaymentDto
                // and gets back the fragment that renders that row.
                builder.AddAttribute(14, "RowTemplate", (RenderFragment<ScheduledPaymentDto>)(payment => row =>
                {
                    AddCell(row, 0, "Payment Date", payment.PaymentDate.ToString(DateFormat));

                    row.OpenComponent<MudTd>(1);
                    row.AddComponentParameter(2, "DataLabel", "Amount");
                    row.AddAttribute(3, "ChildContent", (RenderFragment)(cell =>
                    {
                        cell.OpenElement(0, "div");
                        // The flex row puts the formatted amount on the left and pushes the
                        // optional one-time icon to the right edge.
                        cell.AddAttribute(1, "style", "flex-direction: row; display: flex; align-items: center; width: 100%; justify-content: space-between;");
                        AddText(cell, 2, payment.PaymentAmount.ToStringMoney(" - ", "C2"));
                        // Only one-time payments get the tooltip and icon; other rows show just
                        // the amount.
                        if (payment.IsOneTimePayment)
                        {
                            cell.OpenComponent<MudTooltip>(3);
                            cell.AddComponentParameter(4, "Text", "One-Time Payment");
                            cell.AddAttribute(5, "ChildContent", (RenderFragment)(icon =>
                                icon.AddMarkupContent(0, "<i class=\"fa-solid fa-circle-1\" style=\"font-size: 24px; color: var(--mud-palette-info);\"></i>")));
                            cell.CloseComponent();
                        }
                        cell.CloseElement();
                    }));
                    row.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else
            {
                // Sequence values 15, 16 and 17 differ from the table's 4, so the diffing step
                // never mistakes the empty or on-hold text for the table frame.
                AddText(builder, 15, "No payments have been scheduled.", Color.Tertiary, "margin-top: 12px;");
            }
        }
        else
        {
            AddText(builder, 16, "Your scheduled payments are currently on hold.", Color.Tertiary, "margin-top: 12px;");
            AddText(builder, 17, "Please contact your Customer Success Manager.", Color.Tertiary);
        }
    }

    /// <summary>
    /// Draws the toolbar with its heading and download controls, then the transactions table with
    /// sortable headers, a totals footer and a pager.
    /// </summary>
    private void BuildPreviousTransactions(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudToolBar>(0);
        builder.AddComponentParameter(1, "Dense", true);
        builder.AddComponentParameter(2, "Gutters", false);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(toolbar =>
        {
            AddTooltip(toolbar, 0, Placement.Top, PreviousTooltip, "previous-tooltip",
                icon => AddIconButton(icon, 0, "fa-solid fa-clock-rotate-left"));
            AddHeading(toolbar, 1, "Previous Transactions");

            toolbar.OpenComponent<MudSpacer>(2);
            toolbar.CloseComponent();

            // Both download variants sit inside one tooltip; which one shows depends on screen
            // width.
            AddTooltip(toolbar, 3, Placement.Bottom, DownloadTooltip, "download-tooltip", download =>
            {
                // MudHidden with Xs hides the labelled Download button on extra-small screens, so
                // it appears from small up.
                download.OpenComponent<MudHidden>(0);
                download.AddComponentParameter(1, "Breakpoint", Breakpoint.Xs);
                download.AddAttribute(2, "ChildContent", (RenderFragment)(wide =>
                {
                    wide.OpenComponent<MudButton>(0);
                    wide.AddComponentParameter(1, "Color", Color.Tertiary);
                    wide.AddComponentParameter(2, "Style", "margin-right: 12px;");
                    wide.AddComponentParameter(3, "StartIcon", "fa-regular fa-file-arrow-down");
                    wide.AddComponentParameter(4, "Variant", Variant.Filled);
                    wide.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GetPdfExport));
                    wide.AddAttribute(6, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Download")));
                    wide.CloseComponent();
                }));
                download.CloseComponent();

                // MudHidden with SmAndUp hides this icon-only button from small screens up, so
                // narrow screens get it in place of the labelled one.
                download.OpenComponent<MudHidden>(3);
                download.AddComponentParameter(4, "Breakpoint", Breakpoint.SmAndUp);
                download.AddAttribute(5, "ChildContent", (RenderFragment)(narrow =>
                {
                    narrow.OpenComponent<MudIconButton>(0);
                    narrow.AddComponentParameter(1, "Variant", Variant.Filled);
                    narrow.AddComponentParameter(2, "Color", Color.Primary);
                    narrow.AddComponentParameter(3, "Icon", "fa-regular fa-file-arrow-down");
                    narrow.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GetPdfExport));
                    narrow.CloseComponent();
                }));
                download.CloseComponent();
            });
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTable<TransactionDto>>(4);
        builder.AddComponentParameter(5, "Style", "margin: 12px auto;");
        builder.AddComponentParameter(6, "RowsPerPage", 10);
        // CustomFooter lets FooterContent supply the totals row instead of a default footer.
        builder.AddComponentParameter(7, "CustomFooter", true);
        builder.AddComponentParameter(8, "Items", Transactions);
        builder.AddComponentParameter(9, "Hover", true);
        builder.AddComponentParameter(10, "Dense", true);
        builder.AddComponentParameter(11, "Striped", true);
        builder.AddComponentParameter(12, "Outlined", true);
        builder.AddComponentParameter(13, "Breakpoint", Breakpoint.Xs);
        builder.AddAttribute(14, "HeaderContent", (RenderFragment)(header =>
        {
            // Each sort label gets a selector returning object, so the table can sort by any of
            // the four columns; value-typed fields such as the amounts are boxed.
            AddSortHeader(header, 0, "Accounting Date", element => element.AccountingDate);
            AddSortHeader(header, 1, "Description", element => element.SourceTypeDescription);
            AddSortHeader(header, 2, "Debit Amount", element => element.DebitAmount);
            AddSortHeader(header, 3, "Credit Amount", element => element.CreditAmount);
        }));
        builder.AddAttribute(15, "RowTemplate", (RenderFragment<TransactionDto>)(transaction => row =>
        {
            AddCell(row, 0, "Accounting Date", transaction.AccountingDate.ToString(DateFormat));
            AddCell(row, 1, "Description", transaction.SourceTypeDescription);
            AddCell(row, 2, "Debit Amount", transaction.DebitAmount.ToStringMoney(" - ", "C2"));
            AddCell(row, 3, "Credit Amount", transaction.CreditAmount.ToStringMoney(" - ", "C2"));
        }));
        builder.AddAttribute(16, "FooterContent", (RenderFragment)(footer =>
        {
            footer.OpenComponent<MudTFootRow>(0);
            footer.AddComponentParameter(1, "Style", "font-weight: bold;");
            footer.AddAttribute(2, "ChildContent", (RenderFragment)(totals =>
            {
                // The footer's date cell shows the current local date, not a transaction date.
                AddFooterCell(totals, 0, DateTime.Now.ToString(DateFormat));
                AddFooterCell(totals, 1, "TOTAL");
                // Totals add up the whole Transactions collection, not just the visible page; for
                // example, debits of 50.00 and 25.50 on separate pages still total 75.50.
                AddFooterCell(totals, 2, Transactions.Sum(x => x.DebitAmount).ToStringMoney(" - ", "C2"));
                AddFooterCell(totals, 3, Transactions.Sum(x => x.CreditAmount).ToStringMoney(" - ", "C2"));
            }));
            footer.CloseComponent();
        }));
        builder.AddAttribute(17, "PagerContent", (RenderFragment)(pager =>
        {
            pager.OpenComponent<MudTablePager>(0);
            pager.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Writes a heading, then one expansion panel group per definition; each loop pass reuses the
    /// same sequence numbers, which Blazor expects for repeated content.
    /// </summary>
    private void BuildDefinitions(RenderTreeBuilder builder)
    {
        AddHeading(builder, 0, "Term Definitions");

        foreach (var definition in Definitions)
        {
            builder.OpenComponent<MudExpansionPanels>(1);
            builder.AddComponentParameter(2, "Class", "mt-6");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(panels =>
            {
                panels.OpenComponent<MudExpansionPanel>(0);
                panels.AddAttribute(1, "TitleContent", (RenderFragment)(title =>
                {
                    title.OpenComponent<MudText>(0);
                    title.AddComponentParameter(1, "Typo", Typo.h6);
                    // The title is read from the loop variable directly, while the content check
                    // below uses a null-conditional, so a null definition entry would fail here
                    // before reaching that check.
                    title.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, definition.Title)));
                    title.CloseComponent();
                }));
                panels.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
                {
                    // When Content is null the panel body stays empty.
                    if (definition?.Content is not { } items)
                    {
                        return;
                    }

                    foreach (var item in items)
                    {
                        // Only "text" and "list" item types render, matched case-sensitively; a
                        // list with null Items and any other type are skipped.
                        if (item.Type == "text")
                        {
                            content.OpenComponent<MudText>(0);
                            content.AddComponentParameter(1, "Style", "font-weight: 400;");
                            content.AddComponentParameter(2, "Typo", Typo.body1);
                            content.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, item.Value)));
                            content.CloseComponent();
                        }
                        else if (item.Type == "list" && item.Items is not null)
                        {
                            // List entries all share sequence 5 and 6 inside the loop, one li per
                            // entry in source order.
                            content.OpenElement(4, "ul");
                            foreach (var entry in item.Items)
                            {
                                content.OpenElement(5, "li");
                                content.AddContent(6, entry);
                                content.CloseElement();
                            }
                            content.CloseElement();
                        }
                    }
                }));
                panels.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Unlike the other helpers this opens no region, so it takes sequence, sequence + 1 and
    /// sequence + 2 from the caller's space.
    /// </summary>
    private static void AddHeading(RenderTreeBuilder builder, int sequence, string text)
    {
        builder.OpenElement(sequence, "h3");
        builder.AddAttribute(sequence + 1, "style", HeadingStyle);
        builder.AddContent(sequence + 2, text);
        builder.CloseElement();
    }

    /// <summary>
    /// The region gives the tooltip its own sequence space, so one call takes a single number in
    /// the caller's space; the given CSS class is placed on the custom tooltip content div.
    /// </summary>
    private static void AddTooltip(RenderTreeBuilder builder, int sequence, Placement placement, string text, string cssClass, RenderFragment childContent)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTooltip>(0);
        builder.AddComponentParameter(1, "Placement", placement);
        builder.AddComponentParameter(2, "Text", text);
        builder.AddAttribute(3, "TooltipContent", (RenderFragment)(tooltip =>
        {
            tooltip.OpenElement(0, "div");
            tooltip.AddAttribute(1, "class", cssClass);
            tooltip.AddContent(2, text);
            tooltip.CloseElement();
        }));
        // The caller's fragment is the element the tooltip wraps, such as an icon button or the
        // download controls.
        builder.AddAttribute(4, "ChildContent", childContent);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders a MudIconButton with the given icon class and no click handler.
    /// </summary>
    private static void AddIconButton(RenderTreeBuilder builder, int sequence, string icon)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudIconButton>(0);
        builder.AddComponentParameter(1, "Icon", icon);
        builder.AddComponentParameter(2, "Style", "text-decoration: none;");
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Style and Color are passed only when given, so MudText keeps its own defaults otherwise; a
    /// null text renders no content.
    /// </summary>
    private static void AddText(RenderTreeBuilder builder, int sequence, string? text, Color? color = null, string? style = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudText>(0);
        if (style is not null)
        {
            builder.AddComponentParameter(1, "Style", style);
        }
        if (color is not null)
        {
            builder.AddComponentParameter(2, "Color", color.Value);
        }
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Plain, non-sortable header cell used by the upcoming payments table.
    /// </summary>
    private static void AddHeader(RenderTreeBuilder builder, int sequence, string title)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTh>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(header => header.AddContent(0, title)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Typed to TransactionDto, so it serves only the transactions table.
    /// </summary>
    private static void AddSortHeader(RenderTreeBuilder builder, int sequence, string title, Func<TransactionDto, object> sortBy)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTh>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTableSortLabel<TransactionDto>>(0);
            header.AddComponentParameter(1, "SortBy", sortBy);
            header.AddAttribute(2, "ChildContent", (RenderFragment)(label => label.AddContent(0, title)));
            header.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// DataLabel names the column that MudBlazor shows beside the value when a table switches to
    /// its stacked layout below its Breakpoint.
    /// </summary>
    private static void AddCell(RenderTreeBuilder builder, int sequence, string label, string? text)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTd>(0);
        builder.AddComponentParameter(1, "DataLabel", label);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(cell => AddText(cell, 0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Footer cells have no DataLabel and render their text in the primary color.
    /// </summary>
    private static void AddFooterCell(RenderTreeBuilder builder, int sequence, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTd>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(cell => AddText(cell, 0, text, Color.Primary)));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
