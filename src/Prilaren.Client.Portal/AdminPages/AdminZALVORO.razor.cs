/*
 * An admin page that lists hardship plans in a server-paged, sortable and filterable table, and
 * opens dialogs for each plan's proposals, documents and payments. Each table request sends the
 * search text, the selected statuses, the page and the sort column to the admin client. The reply
 * fills the rows and also feeds the per-status counts shown in the filter. The row buttons first
 * set the inherited selected plan, then load that plan's data and raise a visibility flag, and
 * BuildRenderTree turns those flags into dialogs. Closing the proposals dialog reloads the table,
 * so any outcome changes show up.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Web;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Components;
using Prilaren.Client.Portal.Components.Table;
using Prilaren.Client.Portal.Components.ZALVOROProposal;
using Prilaren.Client.Portal.Extensions;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Services;
using Jacko1394.Extensions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Diagnostics.CodeAnalysis;
using static Prilaren.Client.Portal.Extensions.TemporaryHardshipPlanExtensions;

namespace Prilaren.Client.Portal.AdminPages;

/// <summary>
/// Routed page with the admin layout; only users in the role named in Authorize can reach it. It
/// renders through a hand-written BuildRenderTree instead of Razor markup.
/// </summary>
[Layout(typeof(AdminLayout))]
[Route("/admin/temporary-hardship-plans")]
[Authorize(Roles = "dwa")]
public class AdminZALVORO : ZALVOROProposalBase
{
    /// <summary>
    /// SVG markup passed as the Icon of the external dashboard button in each table row.
    /// </summary>
    private const string ZaiIcon = """
        <svg fill="none" xmlns="http://www.w3.org/2000/svg" aria-label="Zai" viewBox="0 0 76 76">
            <path
                d="M48.748 10.748v15.2L60.8 38 43.374 55.426V5.374L38 0 0 38l27.252 27.252v-15.2L15.2 38l17.426-17.426v50.052L38 76l38-38-27.252-27.252Z"
                fill="url(#zai-gradient)"></path>
            <defs>
                <linearGradient id="zai-gradient" x1="38" y1="76" x2="38" y2="0" gradientUnits="userSpaceOnUse">
                    <stop stop-color="#6738BD"></stop>
                    <stop offset="1" stop-color="#EE3932"></stop>
                </linearGradient>
            </defs>
        </svg>
        """;

    /// <summary>
    /// Set by the component reference capture in BuildRenderTree, so it is null until the table has
    /// rendered once. Every ReloadServerData call below relies on that first render having
    /// happened.
    /// </summary>
    [AllowNull]
    private CustomTable<PlanDto> ProposalPackageTable;
    /// <summary>
    /// Controls the PaymentsDialog; only OpenPaymentsPanel sets it to true, after the payments have
    /// loaded.
    /// </summary>
    private bool IsPaymentPanelOpen { get; set; } = false;
    /// <summary>
    /// Controls the ProposalsDialog; OpenVotingPanel sets it and CloseOpenDialogs clears it.
    /// </summary>
    private bool IsVotingPanelOpen { get; set; } = false;
    /// <summary>
    /// Sent as the Statuses filter on every table request; it is replaced whenever the multi-select
    /// changes.
    /// </summary>
    private List<StatusLstId> SelectedStatusLstIds = [];
    /// <summary>
    /// Overrides the base flag and is handed to DocumentsDialog as a nullable bool.
    /// </summary>
    public override bool IsUpload { get; set; } = false;

    /// <summary>
    /// Replaced as a whole list by OpenPaymentsPanel, not filled in place.
    /// </summary>
    private List<TransactionDto> Payments { get; set; } = [];
    private List<ProposalDto> Proposals { get; set; } = [];

    /// <summary>
    /// Holds the last successful server page, including TotalByOutcomeGrouping, which the status
    /// filter labels read. A failed request leaves the previous value here.
    /// </summary>
    private ProposalPackageTableData ProposalPackageTableData { get; set; } = new();

    [Inject]
    private AllServices services { get; set; } = default!;

    /// <summary>
    /// The only statuses offered in the filter dropdown. The option list is built by iterating this
    /// set.
    /// </summary>
    private static readonly HashSet<StatusLstId> AdminZALVOROStatuses =
    [
        StatusLstId.DocumentsReceived,
        StatusLstId.Sent,
        StatusLstId.ZALVOROCreditorsVoting631,
        StatusLstId.Plan,
        StatusLstId.Accepted,
        StatusLstId.OutOfLimits,
        StatusLstId.ZALVOROCompleted642,
        StatusLstId.WithDraw
    ];
    /// <summary>
    /// Stores the term where GetProposalPackagesFromServer reads it, then asks the table to fetch
    /// again.
    /// </summary>
    private void OnSearch(string text)
    {
        SearchTerm = text;
        ProposalPackageTable.ReloadServerData();
    }

    /// <summary>
    /// Builds the filter label from the status description and its count, giving a label such as
    /// "Description (12)".
    /// </summary>
    private string GetStatusLstIdOption(StatusLstId status)
    {
        return $"{status.GetZALVORODescription()} ({GetPlanStatusCount(status)})";
    }

    /// <summary>
    /// Matches the group whose Key equals the enum's integer value. For example, a status that
    /// casts to 3 and a group with Key 3 and Count 12 returns 12. A status with no group, or one
    /// returned before any data has loaded, counts as 0.
    /// </summary>
    private int GetPlanStatusCount(StatusLstId status)
    {
        var matchingStatus = ProposalPackageTableData.TotalByOutcomeGrouping.FirstOrDefault(x => x.Key == (int)status);

        if (matchingStatus == null)
        {
            return 0;
        }

        return matchingStatus.Count;
    }

    private void SelectStatus(IEnumerable<StatusLstId> statuses)
    {
        // The selection is copied to a list before the reload reads it.
        SelectedStatusLstIds = statuses.ToList();
        ProposalPackageTable.ReloadServerData();
    }

    /// <summary>
    /// Called by CustomTable for each page, sort or reload. It turns the table state into a
    /// ProposalPackageTableState and returns the rows and the total for the pager.
    /// </summary>
    private async Task<TableData<PlanDto>> GetProposalPackagesFromServer(TableState state)
    {
        // StateHasChanged lets the loading indicator, which is bound to IsBusy, show while the
        // call is in flight.
        IsBusy = true;
        StateHasChanged();

        try
        {
            ProposalPackageTableState tableState = new()
            {
                Page = state.Page,
                PageSize = state.PageSize,
                SortField = string.IsNullOrWhiteSpace(state.SortLabel) ? null : state.SortLabel.GetZALVOROFieldByDescription(),
                SortDirection = state.SortDirection == MudBlazor.SortDirection.Descending,
                SearchTerm = SearchTerm,
                Statuses = SelectedStatusLstIds
            };

            // Kept in a field so the status counts in the filter update together with the rows.
            ProposalPackageTableData = await services.AdminClient.GetPlans(tableState);

            return new TableData<PlanDto>() { Items = ProposalPackageTableData.Items, TotalItems = ProposalPackageTableData.TotalItems };
        }
        catch (Exception ex)
        {
            await services.App.DisplayMessage(ex, null, OkayLevel.Error);
            // On failure the table shows no rows and TotalItems stays 0, while the previous counts
            // remain.
            return new TableData<PlanDto>() { Items = [] };
        }
        finally
        {
            IsBusy = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Re-fetches the proposals of the plan chosen by OpenVotingPanel. A null or empty reply leaves
    /// the current list unchanged.
    /// </summary>
    public override async Task ReloadProposalsServerData()
    {
        try
        {
            List<ProposalDto> proposals = await Services.AdminClient.GetPlanProposals(SelectedProposalPackage);

            if (proposals is { Count: > 0 })
            {
                Proposals.Clear();
                Proposals.AddRange(proposals);
            }
        }
        catch (Exception ex)
        {
            await services.App.DisplayMessage(ex, null, OkayLevel.Error);
        }
    }

    /// <summary>
    /// Records the plan first so that later proposal reloads and the dialogs target it. The panel
    /// opens only if the fetch succeeds.
    /// </summary>
    private async Task OpenVotingPanel(PlanDto proposalPackage)
    {
        try
        {
            // Set before the await, so the selection changes even when the fetch then fails.
            SelectedProposalPackage = proposalPackage;

            List<ProposalDto> proposals = await Services.AdminClient.GetPlanProposals(proposalPackage);

            // The previous plan's proposals are always cleared, so a plan without any shows none.
            Proposals.Clear();
            if (proposals is { Count: > 0 })
            {
                Proposals.AddRange(proposals);
            }

            IsVotingPanelOpen = true;
        }
        catch (Exception ex)
        {
            await services.App.DisplayMessage(ex, null, OkayLevel.Error);
        }
    }

    /// <summary>
    /// Like OpenVotingPanel, but it loads transactions and opens the payments dialog only after
    /// they have arrived.
    /// </summary>
    private async Task OpenPaymentsPanel(PlanDto plan)
    {
        try
        {
            SelectedProposalPackage = plan;

            List<TransactionDto> payments = await services.AdminClient.GetPlanPayments(plan);
            Payments = payments;

            IsPaymentPanelOpen = true;
        }
        catch (Exception ex)
        {
            await services.App.DisplayMessage(ex, null, OkayLevel.Error);
        }
    }

    private async Task UploadFile(InputFileChangeEventArgs e, FileSectionDto section)
    {
        // Shares IsBusy with DeleteFile and the table loader, so a click made while another
        // operation runs is ignored.
        if (IsBusy)
        {
            return;
        }

        IsBusy = true;

        try
        {
            // Only the first of at most 10 picked files is uploaded.
            IBrowserFile file = e.GetMultipleFiles(10)[0];

            const long MaxFileSize = 50 * 1024 * 1024; // 50 MB

            using Stream data = file.OpenReadStream(MaxFileSize);
            byte[] array = await data.AsByteArrayAsync();

            // Base64 grows the data by 4 chars per 3 bytes; a file at the limit of 52,428,800
            // bytes becomes 69,905,068 characters.
            string link = Convert.ToBase64String(array);

            ProposalPackageUploadFileDto dto = new()
            {
                Category = section.Category,
                CategoryIdentifier = section.CategoryIdentifier,
                DisplayFileName = file.Name,
                Data = array,
                ProposalPackageId = SelectedProposal.PlanId
            };

            FileDto result = await services.AdminClient.UploadPlanAdditionalFile(dto);

            // The returned entry's Link is replaced with the uploaded bytes as Base64 before it is
            // added to the section's list.
            result.Link = link;

            AdditionalFilesSection.Files.Add(result);
        }
        catch (IOException)
        {
            await services.App.DisplayMessage("File too large, please try again with a smaller file <4MB.", OkayLevel.Warning);
        }
        catch (Exception ex)
        {
            await services.App.DisplayMessage(ex, null, OkayLevel.Error);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Closes the proposals dialog and reloads the table before the base close logic runs, so
    /// outcomes changed through the dialogs show up in the rows and the counts.
    /// </summary>
    public override async Task CloseOpenDialogs()
    {
        IsVotingPanelOpen = false;
        await ProposalPackageTable.ReloadServerData();

        await base.CloseOpenDialogs();
    }

    /// <summary>
    /// Sends the file's SharePoint ids and name to the server. The local list changes only after
    /// the server call returns without error.
    /// </summary>
    private async Task DeleteFile(FileDto file)
    {
        if (IsBusy)
        {
            return;
        }

        IsBusy = true;

        try
        {
            ProposalPackageUploadFileDto dto = new()
            {
                ParentSharePointReference = file.ParentSharePointId,
                SharePointReference = file.SharePointId,
                FileName = file.FileName,
                ProposalPackageId = SelectedProposal.PlanId
            };

            await services.AdminClient.DeletePlanAdditionalFile(dto);

            // Removes every entry that shares the SharePointId, duplicates included.
            AdditionalFilesSection.Files.RemoveAll(x => x.SharePointId == file.SharePointId);
        }
        catch (Exception ex)
        {
            await services.App.DisplayMessage(ex, null, OkayLevel.Error);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Order matters: the user is assumed first, then the hidden destination-link anchor rendered
    /// at the end of BuildRenderTree is clicked, so its target opens only once the assumption has
    /// succeeded.
    /// </summary>
    private async Task AssumeDebtorInNewTab(ReviveDebtorDto debtor)
    {
        try
        {
            IsBusy = true;
            await services.Users.AdminAssumeUser(debtor);
            await services.Javascript.TriggerClick("#destination-link");
            await services.App.DisplayMessage($"Logged in as {debtor.Email}", OkayLevel.OK);
        }
        catch (Exception ex)
        {
            await services.App.DisplayMessage(ex, debtor.Email, OkayLevel.Error);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Renders the four dialogs first, then the toolbar, the table and the hidden anchor. The
    /// dialogs are always in the tree, and their IsVisible or ShowDialog flags decide whether they
    /// show. Sequence numbers are fixed literals per call site for Blazor's diffing, and each
    /// nested RenderFragment starts its own numbering at 0.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ProposalResponseDialog>(0);
        // The selected proposal is expanded with the selected plan on every render.
        builder.AddComponentParameter(1, "Proposal", SelectedProposal.ToProposalExpanded(SelectedProposalPackage));
        builder.AddComponentParameter(2, "Status", SelectedProposalResponse);
        builder.AddComponentParameter(3, "ShowDialog", ShowProposalResponseDialog);
        // The response dialog reports a chosen response through the inherited
        // UpdateProposalResponseStatus.
        builder.AddComponentParameter(4, "UpdateStatus", new Func<ProposalExpandedDto, ProposalResponseType, Task>(UpdateProposalResponseStatus));
        builder.AddComponentParameter(5, "CloseDialog", new Func<Task>(CloseProposalResponseDialog));
        builder.CloseComponent();

        builder.OpenComponent<ProposalsDialog>(6);
        builder.AddComponentParameter(7, "Proposals", Proposals.ToProposalExpandedList(SelectedProposalPackage));
        // Choosing a response in the proposals list opens the response dialog instead of updating
        // at once.
        builder.AddComponentParameter(8, "UpdateStatus", new Func<ProposalExpandedDto, ProposalResponseType, Task>(OpenProposalResponseDialog));
        builder.AddComponentParameter(9, "CloseDialog", new Func<Task>(CloseOpenDialogs));
        builder.AddComponentParameter(10, "IsVisible", IsVotingPanelOpen);
        builder.AddComponentParameter(11, "IsBusy", IsBusy);
        builder.CloseComponent();

        builder.OpenComponent<DocumentsDialog>(12);
        builder.AddComponentParameter(13, "UploadFileSection", AdditionalFilesSection);
        builder.AddComponentParameter(14, "Files", Files);
        // Whether delete or upload controls apply is taken from the current user's "admin" role on
        // every render.
        builder.AddComponentParameter(15, "IsAdmin", services.JwtStore.GetCurrentUser().IsInRole("admin"));
        builder.AddComponentParameter(16, "UploadFile", new Func<InputFileChangeEventArgs, FileSectionDto, Task>(UploadFile));
        builder.AddComponentParameter(17, "Proposal", SelectedProposal);
        builder.AddComponentParameter(18, "DeleteFile", new Func<FileDto, Task>(DeleteFile));
        builder.AddComponentParameter(19, "IsUpload", (bool?)IsUpload);
        // Closing the documents dialog only clears the inherited flag; nothing is reloaded.
        builder.AddComponentParameter(20, "CloseDialog", new Func<Task>(() =>
        {
            ShowSupportingDocuments = false;
            return Task.CompletedTask;
        }));
        builder.AddComponentParameter(21, "IsVisible", ShowSupportingDocuments);
        builder.CloseComponent();

        builder.OpenComponent<PaymentsDialog>(22);
        builder.AddComponentParameter(23, "ProposalPackage", SelectedProposalPackage);
        builder.AddComponentParameter(24, "Payments", Payments);
        // Closing the payments dialog only hides it; Payments keeps its last list until the next
        // OpenPaymentsPanel.
        builder.AddComponentParameter(25, "CloseDialog", new Func<Task>(() =>
        {
            IsPaymentPanelOpen = false;
            return Task.CompletedTask;
        }));
        builder.AddComponentParameter(26, "IsVisible", IsPaymentPanelOpen);
        builder.AddComponentParameter(27, "IsBusy", IsBusy);
        builder.CloseComponent();

        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "zalvoro-proposals");
        builder.AddMarkupContent(30, "<div class=\"header-content\"><h2>ZALVORO Accounts</h2></div>");

        builder.OpenElement(31, "div");
        builder.AddAttribute(32, "class", "revive-card");

        builder.OpenElement(33, "div");
        builder.AddAttribute(34, "class", "revive-table-toolbar");

        builder.OpenElement(35, "div");
        builder.AddAttribute(36, "class", "revive-table-toolbar");
        builder.AddAttribute(37, "style", "flex-direction: unset; flex-wrap: wrap; width: 100%;");

        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "revive-table-toolbar");
        builder.AddAttribute(40, "style", "flex-grow: 1; max-width: 500px;");

        builder.OpenComponent<CustomButton>(41);
        builder.AddComponentParameter(42, "Class", "icon primary");
        // Refresh reloads the table with the current search, filter, page and sort.
        builder.AddComponentParameter(43, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ProposalPackageTable.ReloadServerData()));
        builder.AddAttribute(44, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(0, "<i class=\"fa-duotone fa-rotate-right\"></i>")));
        builder.CloseComponent();

        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "class", "search-bar-container grey-secondary hide-filter");

        builder.OpenComponent<CustomTextField<string>>(47);
        // Each value change runs a new search through OnSearch.
        builder.AddComponentParameter(48, "ValueChanged", EventCallback.Factory.Create<string>(this, s => OnSearch(s)));
        builder.AddComponentParameter(49, "Placeholder", "Search...");
        builder.AddComponentParameter(50, "Clearable", true);
        builder.AddComponentParameter(51, "SpellCheck", false);
        builder.CloseComponent();

        builder.OpenComponent<CustomButton>(52);
        // Carries the "hidden" class and has no OnClick.
        builder.AddComponentParameter(53, "Class", "icon empty hidden");
        builder.AddAttribute(54, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(0, "<i class=\"fa-solid fa-gear\"></i>")));
        builder.CloseComponent();

        builder.OpenComponent<CustomButton>(55);
        builder.AddComponentParameter(56, "Class", "icon secondary");
        // Reruns the search with the stored term.
        builder.AddComponentParameter(57, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnSearch(SearchTerm)));
        builder.AddAttribute(58, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(0, "<i class=\"fa-solid fa-magnifying-glass\"></i>")));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(59, "div");
        builder.AddAttribute(60, "class", "revive-table-toolbar");
        builder.AddAttribute(61, "style", "flex-grow: 1; max-width: 500px;");

        builder.OpenComponent<MudSelect<StatusLstId>>(62);
        // Multi-select changes flow to SelectStatus, which reloads the table.
        builder.AddComponentParameter(63, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<StatusLstId>>(this, SelectStatus));
        builder.AddComponentParameter(64, "MultiSelection", true);
        builder.AddComponentParameter(65, "SelectedValues", (IEnumerable<StatusLstId>)SelectedStatusLstIds);
        builder.AddComponentParameter(66, "Placeholder", "Plan Statuses");
        builder.AddComponentParameter(67, "Adornment", Adornment.Start);
        builder.AddComponentParameter(68, "AdornmentIcon", "fa-duotone fa-filter-list");
        builder.AddComponentParameter(69, "ToStringFunc", new Func<StatusLstId, string>(v => v.GetZALVORODescription()));
        builder.AddComponentParameter(70, "Variant", Variant.Outlined);
        builder.AddAttribute(71, "ChildContent", (RenderFragment)(options =>
        {
            // Only the statuses in AdminZALVOROStatuses are offered. Each option label includes its
            // current count.
            foreach (StatusLstId status in AdminZALVOROStatuses)
            {
                options.OpenComponent<MudSelectItem<StatusLstId>>(0);
                options.AddComponentParameter(1, "Value", status);
                options.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenElement(0, "span");
                    item.AddContent(1, GetStatusLstIdOption(status));
                    item.CloseElement();
                }));
                options.CloseComponent();
            }
        }));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(72, "div");
        builder.AddAttribute(73, "class", "content-container");

        builder.OpenComponent<CustomTable<PlanDto>>(74);
        // The cancellation token is discarded; each request runs to completion.
        builder.AddComponentParameter(75, "ServerData", new Func<TableState, CancellationToken, Task<TableData<PlanDto>>>((state, _) => GetProposalPackagesFromServer(state)));
        builder.AddComponentParameter(76, "Height", "590px");
        builder.AddComponentParameter(77, "FixedHeader", true);
        builder.AddComponentParameter(78, "Loading", IsBusy);
        builder.AddComponentParameter(79, "Elevation", 8);
        builder.AddComponentParameter(80, "LoadingProgressColor", Color.Primary);
        // With the rows-per-page picker hidden by the pager below, every page is 25 rows.
        builder.AddComponentParameter(81, "RowsPerPage", 25);
        builder.AddComponentParameter(82, "Hover", true);
        builder.AddComponentParameter(83, "Dense", true);
        builder.AddComponentParameter(84, "Striped", true);
        builder.AddComponentParameter(85, "Bordered", true);
        builder.AddComponentParameter(86, "HorizontalScrollbar", true);
        builder.AddComponentParameter(87, "Class", "debtorTable");
        builder.AddComponentParameter(88, "HeaderContent", (RenderFragment)RenderTableHeader);
        builder.AddComponentParameter(89, "RowTemplate", (RenderFragment<PlanDto>)RenderTableRow);
        builder.AddComponentParameter(90, "PagerContent", (RenderFragment)(pager =>
        {
            pager.OpenComponent<CustomTablePager>(0);
            pager.AddComponentParameter(1, "Style", "border: 0px;");
            pager.AddComponentParameter(2, "HideRowsPerPage", true);
            pager.CloseComponent();
        }));
        // Makes the table reachable from OnSearch, SelectStatus, CloseOpenDialogs and the refresh
        // button.
        builder.AddComponentReferenceCapture(91, table => ProposalPackageTable = (CustomTable<PlanDto>)table);
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // An empty anchor opening the loading route in a new tab. It is only clicked through its
        // id by AssumeDebtorInNewTab.
        builder.OpenElement(92, "a");
        builder.AddAttribute(93, "id", "destination-link");
        builder.AddAttribute(94, "href", services.App.BaseRoute.ToString() + "loading");
        builder.AddAttribute(95, "target", "_blank");
        builder.CloseElement();
    }

    /// <summary>
    /// Six sortable columns in the same order as the cells in RenderTableRow, then an empty header
    /// over the action column. The header count must stay at seven to match the row's seven cells.
    /// </summary>
    private static void RenderTableHeader(RenderTreeBuilder builder)
    {
        builder.AddContent(0, SortableHeader(ZALVOROField.FullName, FieldLabel(ZALVOROField.FullName)));
        builder.AddContent(1, SortableHeader(ZALVOROField.Email, FieldLabel(ZALVOROField.Email)));
        builder.AddContent(2, SortableHeader(ZALVOROField.ResponseDeadline, label => label.AddMarkupContent(0, "<span>Response<br>Deadline</span>")));
        builder.AddContent(3, SortableHeader(ZALVOROField.PlanStatus, FieldLabel(ZALVOROField.PlanStatus)));
        builder.AddContent(4, SortableHeader(ZALVOROField.ExpectedEndDate, label => label.AddMarkupContent(0, "<span>Expected<br>End Date</span>")));
        builder.AddContent(5, SortableHeader(ZALVOROField.Outcome, FieldLabel(ZALVOROField.Outcome)));
        builder.OpenComponent<MudTh>(6);
        builder.CloseComponent();
    }

    /// <summary>
    /// Wraps a label in a sortable header whose SortLabel is the field's description.
    /// GetProposalPackagesFromServer maps that text back to the field.
    /// </summary>
    private static RenderFragment SortableHeader(ZALVOROField field, RenderFragment label) => builder =>
    {
        builder.OpenComponent<MudTh>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenComponent<CustomTableSortLabel<PlanDto>>(0);
            header.AddComponentParameter(1, "SortLabel", TemporaryHardshipPlanEnumExtensions.Description(field));
            header.AddAttribute(2, "ChildContent", label);
            header.CloseComponent();
        }));
        builder.CloseComponent();
    };

    /// <summary>
    /// Plain text header showing the field's description.
    /// </summary>
    private static RenderFragment FieldLabel(ZALVOROField field) => builder =>
    {
        builder.OpenElement(0, "span");
        builder.AddContent(1, TemporaryHardshipPlanEnumExtensions.Description(field));
        builder.CloseElement();
    };

    /// <summary>
    /// The first cell is a clickable name that assumes the debtor from the plan's IdentityId. The
    /// middle five cells come from FieldCell, and the last holds the action buttons.
    /// </summary>
    private RenderFragment RenderTableRow(PlanDto context) => builder =>
    {
        builder.OpenComponent<MudTd>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<MudText>(0);
            cell.AddComponentParameter(1, "Color", Color.Primary);
            cell.AddComponentParameter(2, "title", context.FullName);
            cell.AddAttribute(3, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenElement(0, "a");
                text.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AssumeDebtorInNewTab(new ReviveDebtorDto { Id = new IdDto { IdentityId = context.IdentityId } })));
                text.AddAttribute(2, "target", "_blank");
                text.AddAttribute(3, "style", "cursor: pointer;");
                text.AddContent(4, TemporaryHardshipPlanEnumExtensions.GetFieldValue(ZALVOROField.FullName, context));
                text.CloseElement();
            }));
            cell.CloseComponent();
        }));
        builder.CloseComponent();

        // Only the email cell gets a title, so long addresses can be read on hover.
        builder.AddContent(2, FieldCell(ZALVOROField.Email, context, showTitle: true));
        builder.AddContent(3, FieldCell(ZALVOROField.ResponseDeadline, context));
        builder.AddContent(4, FieldCell(ZALVOROField.PlanStatus, context));
        builder.AddContent(5, FieldCell(ZALVOROField.ExpectedEndDate, context));
        builder.AddContent(6, FieldCell(ZALVOROField.Outcome, context));

        builder.OpenComponent<MudTd>(7);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenElement(0, "div");
            cell.AddAttribute(1, "class", "table-button-group");
            // Each action button captures this row's plan, so the dialog opens for the clicked
            // row.
            cell.AddContent(2, ActionButton("fa-file", "Documents", () => OpenDocumentsPanel(context)));
            cell.AddContent(3, ActionButton("fa-ballot-check", "Proposals", () => OpenVotingPanel(context)));
            cell.AddContent(4, ActionButton("fa-file-invoice-dollar", "Payments", () => OpenPaymentsPanel(context)));
            cell.OpenComponent<MudIconButton>(5);
            cell.AddComponentParameter(6, "Size", Size.Small);
            cell.AddComponentParameter(7, "Target", "_blank");
            // Links to an external dashboard page built from the plan's IdentityId.
            cell.AddComponentParameter(8, "Href", $"https://dashboard.hellozai.com/users/{context.IdentityId}");
            cell.AddComponentParameter(9, "Variant", Variant.Filled);
            cell.AddComponentParameter(10, "Icon", ZaiIcon);
            cell.CloseComponent();
            cell.CloseElement();
        }));
        builder.CloseComponent();
    };

    /// <summary>
    /// One table cell showing the field's formatted value. With showTitle, the same value is read a
    /// second time for the title attribute.
    /// </summary>
    private static RenderFragment FieldCell(ZALVOROField field, PlanDto plan, bool showTitle = false) => builder =>
    {
        builder.OpenComponent<MudTd>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<MudText>(0);
            if (showTitle)
            {
                cell.AddComponentParameter(1, "title", TemporaryHardshipPlanEnumExtensions.GetFieldValue(field, plan));
            }
            cell.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, TemporaryHardshipPlanEnumExtensions.GetFieldValue(field, plan))));
            cell.CloseComponent();
        }));
        builder.CloseComponent();
    };

    /// <summary>
    /// A secondary button whose icon class and text are inserted as raw markup, and whose click
    /// runs the given task through an EventCallback on this component.
    /// </summary>
    private RenderFragment ActionButton(string iconClass, string text, Func<Task> onClick) => builder =>
    {
        builder.OpenComponent<CustomButton>(0);
        builder.AddComponentParameter(1, "Class", "secondary");
        builder.AddComponentParameter(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
        {
            content.AddMarkupContent(0, $"<i class=\"fa-duotone {iconClass}\"></i>\n");
            content.AddMarkupContent(1, $"<span>{text}</span>");
        }));
        builder.CloseComponent();
    };
}
