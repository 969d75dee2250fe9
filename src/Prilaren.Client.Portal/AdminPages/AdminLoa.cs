/*
 * Renders an admin-only page that lists letters of authority in a server-paged table, with a
 * search box, a multi-select status filter, sortable headers and Confirm, Reject and Revoke
 * buttons on each row. The page is built directly with RenderTreeBuilder calls instead of Razor
 * markup. The table's ServerData callback calls GetLoasFromServer, which sends the table's page
 * and sort together with the page-held SearchTerm and SelectedStatusLstIds to the server. Search
 * and filter handlers update those fields and then reload through LoaTable, a reference captured
 * while the table renders. The latest response, LoaTableData, also supplies the per-status counts
 * shown in the filter options.
 */
using System.Diagnostics.CodeAnalysis;
using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Dtos.LettersOfAuthority;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Extensions.Compliance;
using Prilaren.Client.Portal.Components;
using Prilaren.Client.Portal.Components.Table;
using Prilaren.Client.Portal.Controls;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Portal.Pages.Clients;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Prilaren.Client.Portal.AdminPages;

/// <summary>
/// The route can only be reached by users in the named role, and the page is drawn inside
/// AdminLayout.
/// </summary>
[Authorize(Roles = "dwa")]
[Layout(typeof(AdminLayout))]
[Route("/admin/letters-of-authority")]
public class AdminLoa : LoaBase
{
    /// <summary>
    /// Added as a value-less attribute to every element and embedded in raw markup strings, so
    /// Blazor's isolated CSS selectors keyed to this attribute match the hand-built elements.
    /// </summary>
    private const string CssScope = "b-nm4dsjrm1y";
    /// <summary>
    /// Whitespace-only markup placed between sibling cells, which keeps the spacing between inline
    /// elements in the emitted HTML.
    /// </summary>
    private const string CellIndent = "\n                        ";
    private const string ButtonIndent = "\n                                ";

    /// <summary>
    /// Marked null! because injection assigns it before any render or handler uses it.
    /// </summary>
    [Inject]
    private AllServices services { get; set; } = null!;

    /// <summary>
    /// Assigned by the reference capture in RenderTable during the first render; handlers that call
    /// ReloadServerData depend on that render having already happened.
    /// </summary>
    [AllowNull]
    private CustomTable<LoaDto> LoaTable;

    private List<LoaDto>? Loas { get; set; }
    /// <summary>
    /// Holds the most recent server response and stays null until the first load finishes, so
    /// GetLoaStatusCount reports 0 for every status until then.
    /// </summary>
    private LoaTableData? LoaTableData { get; set; }

    /// <summary>
    /// Only these statuses are offered as options in the filter dropdown.
    /// </summary>
    private static readonly HashSet<LoaStatus> LoaStatuses = [
            LoaStatus.Pending,
            LoaStatus.Confirmed,
            LoaStatus.Rejected,
            LoaStatus.Revoked
        ];

    /// <summary>
    /// Null means the user has not filtered yet, and an empty list means every option was cleared;
    /// both are sent to the server unchanged as FilterStatuses.
    /// </summary>
    private List<LoaStatus>? SelectedStatusLstIds;

    /// <summary>
    /// Stores the term before reloading, because GetLoasFromServer reads SearchTerm when it builds
    /// the request; the reload task is discarded, and its errors are reported inside
    /// GetLoasFromServer.
    /// </summary>
    private void OnSearch(string text)
    {
        SearchTerm = text;
        _ = LoaTable.ReloadServerData();
    }

    /// <summary>
    /// Builds an option label such as "&lt;description&gt; (3)" when the latest response counts
    /// three letters in that status.
    /// </summary>
    private string GetStatusLstIdOption(LoaStatus status)
    {
        return $"{status.GetLoaStatusDescription()} ({GetLoaStatusCount(status)})";
    }

    private int GetLoaStatusCount(LoaStatus status)
    {
        // Grouping keys are integers, so the enum is cast for the match; a missing group or
        // missing data makes total null.
        var total = LoaTableData?.TotalByOutcomeGrouping.FirstOrDefault(x => x.Key == (int)status);
        return total != null ? total.Count : 0;
    }

    private void SelectStatus(IEnumerable<LoaStatus> statuses)
    {
        // Copies the selection into a list, and the next render sends that list back to the
        // MudSelect as SelectedValues.
        SelectedStatusLstIds = statuses.ToList();
        _ = LoaTable.ReloadServerData();
    }

    private async Task<TableData<LoaDto>> GetLoasFromServer(TableState state)
    {
        // StateHasChanged is called before the await so the busy flag reaches the table and
        // dialogs while the request is running.
        IsBusy = true;
        StateHasChanged();

        try
        {
            // The sort label is the header text produced by LoaField.Description(), and it is
            // mapped back to a field here; no sort column gives null.
            LoaField? sortLabel = !string.IsNullOrWhiteSpace(state.SortLabel) ? state.SortLabel.GetLoaFieldByDescription() : null;

            // PageSize is fixed at 25 to match the table's PageSize parameter, and the table
            // state's own page size is not used.
            LoaTableData = await services.LettersOfAuthorityClient.GetAdminLettersOfAuthority(new GetLoasRequest
            {
                Page = state.Page,
                PageSize = 25,
                SortLabel = sortLabel,
                SortAscending = state.SortDirection == SortDirection.Ascending,
                SearchTerm = SearchTerm,
                FilterStatuses = SelectedStatusLstIds
            });

            // Items is assumed non-null in a successful response; TotalItems lets the pager work
            // out how many pages exist.
            return new TableData<LoaDto>()
            {
                Items = LoaTableData.Items!,
                TotalItems = LoaTableData.TotalItems
            };
        }
        catch (Exception ex)
        {
            // A failure is shown as an error message and an empty page is returned, so the table
            // clears instead of keeping stale rows.
            await services.App.DisplayMessage(ex, null, Client.Models.OkayLevel.Error);
            return new TableData<LoaDto>()
            {
                Items = []
            };
        }
        finally
        {
            // Runs after both success and failure, so the busy indicator always clears and the
            // page re-renders with the new counts.
            IsBusy = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Called from a row's name link with a DTO that carries only the row's email.
    /// </summary>
    private async Task AssumeDebtorInNewTab(ReviveDebtorDto debtor)
    {
        try
        {
            IsBusy = true;
            // The user switch has to finish before the hidden link is clicked, so that the new tab
            // loads as the assumed user.
            await services.Users.AdminAssumeUser(debtor);
            // Clicks the hidden anchor that RenderPage places at the end of the page, which opens
            // the loading route in a new tab.
            await services.Javascript.TriggerClick("#destination-link");
            await services.App.DisplayMessage($"Logged in as {debtor.Email}");
        }
        catch (Exception ex)
        {
            await services.App.DisplayMessage(ex, debtor.Email, Client.Models.OkayLevel.Error);
        }
        finally
        {
            // No StateHasChanged is needed here, because an EventCallback created with this page
            // as receiver re-renders the page after the handler completes.
            IsBusy = false;
        }
    }

    /// <summary>
    /// Wraps the whole page in FeatureFlag, which receives a selector for the CC2Loa flag and the
    /// page body as its child content.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FeatureFlag>(0);
        builder.AddComponentParameter(1, "Flag", new Func<ReviveFeatureFlag, bool>(x => x.CC2Loa));
        builder.AddComponentParameter(2, "OnDisabledNavigateToFallback", true);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)RenderPage);
        builder.CloseComponent();
    }

    /// <summary>
    /// Both dialogs are always rendered, and their visibility comes from the inherited toggle
    /// flags; the card with the toolbar and table follows, and then the hidden anchor.
    /// </summary>
    private void RenderPage(RenderTreeBuilder builder)
    {
        // Each setter lambda writes the dialog's visibility back into the matching inherited flag,
        // which completes a manual two-way binding.
        RenderDialog<LoaConfirmationDialogue>(builder, ToggleLoaConfirmDialog, visible => ToggleLoaConfirmDialog = visible);
        builder.AddMarkupContent(10, "\n\n    ");
        RenderDialog<LoaRejectDialogue>(builder, ToggleLoaRejectDialog, visible => ToggleLoaRejectDialog = visible);
        builder.AddMarkupContent(20, "\n\n    ");

        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "loa-proposals");
        builder.AddAttribute(23, CssScope);
        builder.AddMarkupContent(24, $"<div class=\"header-content\" {CssScope}><h2 {CssScope}>Letters of Authority</h2></div>\n\n        ");

        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "revive-card");
        builder.AddAttribute(27, CssScope);
        RenderToolbar(builder);
        builder.AddMarkupContent(28, "\n\n            ");

        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "content-container");
        builder.AddAttribute(31, CssScope);
        RenderTable(builder);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(32, "\n\n    ");

        // Empty anchor with no visible content, used only as a click target by
        // AssumeDebtorInNewTab through its id.
        builder.OpenElement(33, "a");
        builder.AddAttribute(34, "id", "destination-link");
        // The href is BaseRoute's string with "loading" appended, and target _blank makes the
        // scripted click open a new tab.
        builder.AddAttribute(35, "href", services.App.BaseRoute.ToString() + "loading");
        builder.AddAttribute(36, "target", "_blank");
        builder.AddAttribute(37, CssScope);
        builder.CloseElement();
    }

    /// <summary>
    /// Both dialog types take the same parameter names, so one helper emits
    /// IsVisible/IsVisibleChanged and Loa/LoaChanged pairs that keep SelectedLoa and the visibility
    /// flag in step with the dialog.
    /// </summary>
    private void RenderDialog<TDialog>(RenderTreeBuilder builder, bool isVisible, Action<bool> setVisible) where TDialog : IComponent
    {
        builder.OpenComponent<TDialog>(0);
        builder.AddComponentParameter(1, "IsBusy", IsBusy);
        builder.AddComponentParameter(2, "IsVisible", isVisible);
        builder.AddComponentParameter(3, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, setVisible));
        builder.AddComponentParameter(4, "Loa", SelectedLoa);
        builder.AddComponentParameter(5, "LoaChanged", EventCallback.Factory.Create<LoaDto>(this, loa => SelectedLoa = loa));
        builder.CloseComponent();
    }

    /// <summary>
    /// The inner toolbar's inline style turns off the column direction and allows wrapping, so the
    /// search bar and status filter sit side by side and wrap on narrow screens.
    /// </summary>
    private void RenderToolbar(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "revive-table-toolbar");
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "revive-table-toolbar");
        builder.AddAttribute(5, "style", "flex-direction: unset; flex-wrap: wrap; width: 100%;");
        builder.AddAttribute(6, CssScope);
        RenderSearchBar(builder);
        builder.AddMarkupContent(7, "\n\n                    ");
        RenderStatusFilter(builder);
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// From left to right this renders a refresh button that reloads with the current criteria,
    /// then a text field, a hidden gear button and a search button.
    /// </summary>
    private void RenderSearchBar(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "revive-table-toolbar");
        builder.AddAttribute(2, "style", "flex-grow: 1; max-width: 500px;");
        builder.AddAttribute(3, CssScope);

        RenderIconButton(builder, "icon primary", "fa-duotone fa-rotate-right",
            EventCallback.Factory.Create<MouseEventArgs>(this, () => LoaTable.ReloadServerData()));
        builder.AddMarkupContent(4, CellIndent);

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "search-bar-container grey-secondary hide-filter");
        builder.AddAttribute(7, CssScope);

        builder.OpenComponent<CustomTextField<string>>(8);
        // The field is not given a Value, so it is never reset from SearchTerm; each value it
        // reports goes through OnSearch and starts a reload.
        builder.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<string>(this, s => OnSearch(s)));
        builder.AddComponentParameter(10, "Placeholder", "Search...");
        builder.AddComponentParameter(11, "Clearable", true);
        builder.AddComponentParameter(12, "SpellCheck", false);
        builder.CloseComponent();
        builder.AddMarkupContent(13, "\n                            ");

        // Passes null, so this button gets no OnClick parameter at all.
        RenderIconButton(builder, "icon empty hidden", "fa-solid fa-gear", null);
        builder.AddMarkupContent(14, "\n                            ");

        // Re-runs OnSearch with the stored term, which reloads without changing the criteria.
        RenderIconButton(builder, "icon secondary", "fa-solid fa-magnifying-glass",
            EventCallback.Factory.Create<MouseEventArgs>(this, () => OnSearch(SearchTerm)));

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Adds OnClick only when a callback is supplied, so a null onClick renders a button with no
    /// handler.
    /// </summary>
    private static void RenderIconButton(RenderTreeBuilder builder, string cssClass, string icon, EventCallback<MouseEventArgs>? onClick)
    {
        builder.OpenComponent<CustomButton>(0);
        builder.AddComponentParameter(1, "Class", cssClass);
        if (onClick.HasValue)
        {
            builder.AddComponentParameter(2, "OnClick", onClick.Value);
        }
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
            content.AddMarkupContent(4, $"<i class=\"{icon}\" {CssScope}></i>")));
        builder.CloseComponent();
    }

    /// <summary>
    /// A multi-select whose changes go to SelectStatus; ToStringFunc shows plain descriptions for
    /// the chosen values, while the option labels also carry counts.
    /// </summary>
    private void RenderStatusFilter(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "revive-table-toolbar");
        builder.AddAttribute(2, "style", "flex-grow: 1; max-width: 400px;");
        builder.AddAttribute(3, CssScope);

        builder.OpenComponent<MudSelect<LoaStatus>>(4);
        builder.AddComponentParameter(5, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<LoaStatus>>(this, SelectStatus));
        builder.AddComponentParameter(6, "MultiSelection", true);
        builder.AddComponentParameter(7, "SelectedValues", (IEnumerable<LoaStatus>?)SelectedStatusLstIds);
        builder.AddComponentParameter(8, "Placeholder", "Plan Statuses");
        builder.AddComponentParameter(9, "Adornment", Adornment.Start);
        builder.AddComponentParameter(10, "AdornmentIcon", "fa-duotone fa-filter-list");
        builder.AddComponentParameter(11, "ToStringFunc", new Func<LoaStatus, string>(v => v.GetLoaStatusDescription()));
        builder.AddComponentParameter(12, "Variant", Variant.Outlined);
        builder.AddAttribute(13, "ChildContent", (RenderFragment)RenderStatusOptions);
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// Each pass of the foreach declares a new status variable, so every label closure reads its
    /// own status; labels are rebuilt on each render and pick up fresh counts.
    /// </summary>
    private void RenderStatusOptions(RenderTreeBuilder builder)
    {
        foreach (var status in LoaStatuses)
        {
            builder.OpenComponent<MudSelectItem<LoaStatus>>(0);
            builder.AddComponentParameter(1, "Value", status);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenElement(3, "span");
                item.AddAttribute(4, CssScope);
                item.AddContent(5, GetStatusLstIdOption(status));
                item.CloseElement();
            }));
            builder.CloseComponent();
        }
    }

    private void RenderTable(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CustomTable<LoaDto>>(0);
        // Adapts GetLoasFromServer to the table's callback signature; the cancellation token is
        // ignored, so a request that has been superseded still runs to completion.
        builder.AddComponentParameter(1, "ServerData", new Func<TableState, CancellationToken, Task<TableData<LoaDto>>>((state, _) => GetLoasFromServer(state)));
        builder.AddComponentParameter(2, "Height", "590px");
        builder.AddComponentParameter(3, "Hover", true);
        builder.AddComponentParameter(4, "IsBusy", IsBusy);
        builder.AddComponentParameter(5, "SkeletonNumRows", 8);
        builder.AddComponentParameter(6, "LoadingProgressColor", Color.Primary);
        builder.AddComponentParameter(7, "PageSize", 25);
        builder.AddComponentParameter(8, "Dense", true);
        builder.AddComponentParameter(9, "Outlined", true);
        builder.AddComponentParameter(10, "AlignLastRight", true);
        builder.AddComponentParameter(11, "IncludeRowHover", true);
        builder.AddComponentParameter(12, "ShowLoadingIndicator", true);
        builder.AddComponentParameter(13, "SkeletonRowClass", "debtorTable");
        // The column group is emitted as raw markup carrying the scope attribute, and the last col
        // it emits is given a fixed 300px width.
        builder.AddComponentParameter(14, "ColGroup", (RenderFragment)(cols => cols.AddMarkupContent(15,
            $"<col {CssScope}>{CellIndent}<col {CssScope}>{CellIndent}<col {CssScope}>{CellIndent}<col {CssScope}>{CellIndent}<col style=\"width: 300px;\" {CssScope}>")));
        builder.AddComponentParameter(16, "HeaderContent", (RenderFragment)RenderHeaders);
        builder.AddComponentParameter(17, "RowTemplate", (RenderFragment<LoaDto>)RenderRow);
        builder.AddComponentParameter(18, "PagerContent", (RenderFragment)RenderPager);
        // This capture is the only place LoaTable is assigned.
        builder.AddComponentReferenceCapture(19, component => LoaTable = (CustomTable<LoaDto>)component);
        builder.CloseComponent();
    }

    /// <summary>
    /// The columns are FullName, Duration, CreditorName, and then centred StartDate,
    /// ConfirmationDate and Voting, in the same order as the cells in RenderRow.
    /// </summary>
    private static void RenderHeaders(RenderTreeBuilder builder)
    {
        RenderHeader(builder, LoaField.FullName, false);
        builder.AddMarkupContent(10, CellIndent);
        RenderHeader(builder, LoaField.Duration, false);
        builder.AddMarkupContent(11, CellIndent);
        RenderHeader(builder, LoaField.CreditorName, false);
        builder.AddMarkupContent(12, CellIndent);
        RenderHeader(builder, LoaField.StartDate, true);
        builder.AddMarkupContent(13, CellIndent);
        RenderHeader(builder, LoaField.ConfirmationDate, true);
        builder.AddMarkupContent(14, CellIndent);
        RenderHeader(builder, LoaField.Voting, true);
    }

    /// <summary>
    /// When centered is true, the header gets a centre class and its sort label gets a matching
    /// inline text-align.
    /// </summary>
    private static void RenderHeader(RenderTreeBuilder builder, LoaField field, bool centered)
    {
        builder.OpenComponent<MudTh>(0);
        if (centered)
        {
            builder.AddComponentParameter(1, "Class", "center");
        }
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenComponent<CustomTableSortLabel<LoaDto>>(3);
            if (centered)
            {
                header.AddComponentParameter(4, "Style", "text-align:center;");
            }
            // GetLoasFromServer maps this text back through GetLoaFieldByDescription, so
            // Description and that lookup must stay inverse for sorting to work.
            header.AddComponentParameter(5, "SortLabel", field.Description());
            header.AddAttribute(6, "ChildContent", (RenderFragment)(label =>
            {
                label.OpenElement(7, "span");
                label.AddAttribute(8, CssScope);
                label.AddContent(9, field.Description());
                label.CloseElement();
            }));
            header.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Returns one row fragment for each LoaDto the table renders, and every closure captures that
    /// row's context.
    /// </summary>
    private RenderFragment RenderRow(LoaDto context) => builder =>
    {
        builder.OpenComponent<MudTd>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<MudText>(2);
            cell.AddComponentParameter(3, "Color", Color.Primary);
            cell.AddComponentParameter(4, "title", context.FullName);
            cell.AddAttribute(5, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenElement(6, "a");
                // Builds a minimal debtor DTO carrying only the email and starts the
                // assume-and-open-tab sequence.
                text.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AssumeDebtorInNewTab(new ReviveDebtorDto
                {
                    Id = new()
                    {
                        Email = context.Email
                    }
                })));
                text.AddAttribute(8, "target", "_blank");
                text.AddAttribute(9, "style", "cursor: pointer;");
                text.AddAttribute(10, CssScope);
                text.AddContent(11, LoaField.FullName.GetFieldValue(context));
                text.CloseElement();
            }));
            cell.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(12, CellIndent);

        // The Duration and CreditorName cells repeat their value as a title tooltip, while the
        // date cells pass no title and are centred instead.
        RenderTextCell(builder, LoaField.Duration.GetFieldValue(context), null,
            content => content.AddContent(0, LoaField.Duration.GetFieldValue(context)));
        builder.AddMarkupContent(13, CellIndent);

        RenderTextCell(builder, LoaField.CreditorName.GetFieldValue(context), null,
            content => content.AddContent(0, LoaField.CreditorName.GetFieldValue(context)));
        builder.AddMarkupContent(14, CellIndent);

        RenderTextCell(builder, null, "center",
            content => content.AddContent(0, LoaField.StartDate.GetFieldValue(context)));
        builder.AddMarkupContent(15, CellIndent);

        RenderTextCell(builder, null, "center",
            content => content.AddContent(0, (MarkupString)(LoaField.ConfirmationDate.GetFieldValue(context) ?? string.Empty)));
        builder.AddMarkupContent(16, CellIndent);

        builder.OpenComponent<MudTd>(17);
        builder.AddAttribute(18, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenElement(19, "div");
            cell.AddAttribute(20, "class", "table-button-group");
            cell.AddAttribute(21, CssScope);
            // Confirm and Reject pass the row to the inherited dialog togglers, while Revoke calls
            // RevokeLoa directly without a dialog.
            RenderActionButton(cell, "primary", "Confirm",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleConfirmDialog(context)));
            cell.AddMarkupContent(22, ButtonIndent);
            RenderActionButton(cell, "warning", "Reject",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleRejectDialog(context)));
            cell.AddMarkupContent(23, ButtonIndent);
            RenderActionButton(cell, "orange", "Revoke",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => RevokeLoa(context)));
            cell.CloseElement();
        }));
        builder.CloseComponent();
    };

    /// <summary>
    /// Wraps any content fragment in a MudTd and MudText, adding title and Class only when they are
    /// not null.
    /// </summary>
    private static void RenderTextCell(RenderTreeBuilder builder, string? title, string? cssClass, RenderFragment content)
    {
        builder.OpenComponent<MudTd>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<MudText>(2);
            if (title != null)
            {
                cell.AddComponentParameter(3, "title", title);
            }
            if (cssClass != null)
            {
                cell.AddComponentParameter(4, "Class", cssClass);
            }
            cell.AddAttribute(5, "ChildContent", content);
            cell.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// The label is placed into raw markup without encoding, and every caller here passes a fixed
    /// word.
    /// </summary>
    private static void RenderActionButton(RenderTreeBuilder builder, string cssClass, string label, EventCallback<MouseEventArgs> onClick)
    {
        builder.OpenComponent<CustomButton>(0);
        builder.AddComponentParameter(1, "Class", cssClass);
        builder.AddComponentParameter(2, "onclick", onClick);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
            content.AddMarkupContent(4, $"<span {CssScope}>{label}</span>")));
        builder.CloseComponent();
    }

    /// <summary>
    /// The rows-per-page selector is hidden because the page size is fixed at 25 in both the table
    /// and the request.
    /// </summary>
    private static void RenderPager(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CustomTablePager>(0);
        builder.AddComponentParameter(1, "Style", "border: 0px;");
        builder.AddComponentParameter(2, "HideRowsPerPage", true);
        builder.CloseComponent();
    }
}
