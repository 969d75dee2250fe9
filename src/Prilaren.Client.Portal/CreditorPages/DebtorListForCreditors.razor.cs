/*
 * Shows creditors a paged, server-sorted table of debtor accounts, with search, partner and status
 * filters, CSV export and a drag-and-drop column editor that has saved presets.
 * OnParametersSetAsync builds the field lists for the current Solution and LoginMode, resets the
 * filters, seeds the Default preset, reloads the table and fetches the creditor groupings. The
 * MudTable calls GetFromServer, which packs the search term, the selected creditors and statuses,
 * and the sort into a CreditorTableState for the creditor client. Column choice lives in
 * _allFields: each DropItem's Identifier names the zone it sits in, and SelectedFieldsCollection
 * drives both header and row cells in _allFields order. The UI is built by hand in
 * BuildRenderTree, and references to the table, drop container and preset select are captured
 * during rendering.
 */
using System.Diagnostics.CodeAnalysis;
using Prilaren.Abstractions;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Client;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.AdminControls;
using Prilaren.Client.Portal.Components;
using Prilaren.Client.Portal.Controls;
using Prilaren.Client.Portal.Extensions;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Portal.Models;
using Prilaren.Client.Portal.Pages;
using Prilaren.Client.Services;
using Fluxor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using ProtoBuf.Grpc;

namespace Prilaren.Client.Portal.CreditorPages;

/// <summary>
/// Renders inside PartnerLayout; IsBusy, used throughout for the overlay and for guarding repeated
/// clicks, is inherited rather than declared here.
/// </summary>
[Layout(typeof(PartnerLayout))]
public class DebtorListForCreditors : BaseRevivePage
{
    /// <summary>
    /// Single entry point for the creditor gRPC client, JavaScript interop, user messages and the
    /// user store kept in local storage.
    /// </summary>
    [Inject] protected AllServices Services { get; set; }
    [Inject] protected ReviveConfig ReviveConfig { get; set; }
    /// <summary>
    /// Sent with every server request, and a Manager login adds extra selectable fields in
    /// OnParametersSetAsync.
    /// </summary>
    [Parameter] public PortalUser LoginMode { get; set; }
    /// <summary>
    /// Chooses the field set, the status or outcome list and the description function used for
    /// filter labels.
    /// </summary>
    [Parameter] public ReviveSuggestion Solution { get; set; }

    /// <summary>
    /// Holds the last page returned by GetFromServer and is replaced on every successful load.
    /// </summary>
    private CreditorTableData tableData = new();
    /// <summary>
    /// Groupings fetched from the server; a count above one switches the toolbar to a partner
    /// multi-select and adds a creditor column to the table.
    /// </summary>
    private List<GroupByCountDto> Creditors { get; } = new();
    /// <summary>
    /// Only the Key of each selected grouping is sent to the server; it is reset to empty whenever
    /// parameters are set.
    /// </summary>
    private IEnumerable<GroupByCountDto> SelectedCreditors { get; set; } = new HashSet<GroupByCountDto>();
    private string SearchTerm { get; set; } = string.Empty;
    private string SavePresetName { get; set; } = string.Empty;

    /// <summary>
    /// After OnParametersSetAsync the first entry is always the Default preset, followed by any
    /// presets kept in the user store; SavePreset appends to the end.
    /// </summary>
    private List<ColumnPresetDto> Presets = new() { };
    /// <summary>
    /// The DropItem objects in this list are the same instances placed at the start of _allFields,
    /// because the List copy constructor copies references, so moving one in the editor changes it
    /// here too.
    /// </summary>
    private List<DropItem> _defaultFields = new();
    private List<DropItem> _allFields = new();

    /// <summary>
    /// Assigned by component reference capture during rendering, so these stay null until the first
    /// render has finished.
    /// </summary>
    [AllowNull] private MudDropContainer<DropItem> _container;
    [AllowNull] private MudTable<CreditorsDebtorDto> table;
    [AllowNull] private MudSelect<ColumnPresetDto> presetSelect;

    /// <summary>
    /// Zone identifiers. Hide is never given a drop zone, and ItemsSelector only matches items to a
    /// zone with an equal identifier, so items marked Hide are not shown anywhere.
    /// </summary>
    const string AllFields = "All Fields";
    const string SelectedFields = "Current Fields";
    const string Hide = "Hide";

    /// <summary>
    /// Non-null while a preset is chosen, which disables the Save button in the columns dialog.
    /// </summary>
    private ColumnPresetDto? SelectedPreset;

    private bool ShowEditFilters { get; set; }
    private bool ShowEditColumns { get; set; }
    private bool ShowSavePreset { get; set; }

    /// <summary>
    /// Raw int values whose meaning depends on Solution; FilterDesc turns them into labels.
    /// </summary>
    private IEnumerable<int> SelectedStatuses { get; set; } = new HashSet<int>();
    /// <summary>
    /// Runs after every render, not only the first. The one-millisecond delay yields before the
    /// script call that expands the columns of the element with id debtorTable.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await Task.Delay(1);
        await Services.Javascript.ExpandColumn("debtorTable");
    }

    /// <summary>
    /// Evaluated afresh on each enumeration, so it always reflects current identifiers, and its
    /// order is the order of _allFields, which sets the column order.
    /// </summary>
    private IEnumerable<DropItem> SelectedFieldsCollection => _allFields
    .Where(x => x.Identifier == SelectedFields);

    /// <summary>
    /// Drop guard for the editor: the debtor name and account number fields may not be moved back
    /// to All Fields. Any other item, or any target zone, is allowed.
    /// </summary>
    private bool CanDrop(DropItem item, string identifier)
    {
        if (item.Field == CreditorField.FullName && identifier == AllFields)
        {
            // The message task is not awaited because the drop container expects a synchronous
            // bool.
            Services.App.DisplayMessage("Debtor Name must be included.", OkayLevel.OK);
            return false;
        }
        else if (item.Field == CreditorField.AccountNumber && identifier == AllFields)
        {
            Services.App.DisplayMessage("Account Number must be included.", OkayLevel.OK);
            return false;
        }
        else { return true; }
    }

    /// <summary>
    /// Moves every item to the selected zone, including items hidden by the field search. The
    /// preset select is then cleared because the layout no longer matches a preset.
    /// </summary>
    private async Task SelectAllFields()
    {
        foreach (var item in _allFields)
            item.Identifier = SelectedFields;
        // Identifiers are changed in place, which the drop container does not observe, so it must
        // be told to refresh.
        _container.Refresh();
        await presetSelect.Clear();
    }

    /// <summary>
    /// Returns every field except the two required ones to All Fields. Items hidden by a search
    /// also become visible again, whatever the search box holds.
    /// </summary>
    private async Task ClearAllFields()
    {
        foreach (var item in _allFields)
            if (item.Field != CreditorField.FullName && item.Field != CreditorField.AccountNumber)
                item.Identifier = AllFields;
        _container.Refresh();
        await presetSelect.Clear();
    }

    /// <summary>
    /// Applies a preset by membership only: fields listed in the preset become selected and all
    /// others go to All Fields. The column order stays the order of _allFields, not the order of
    /// the preset's Fields. An empty selection, as when the select is cleared, sets SelectedPreset
    /// to null and leaves the fields as they are. SingleOrDefault would throw on more than one
    /// value, and the select is not multi-select.
    /// </summary>
    private void SetPreset(IEnumerable<ColumnPresetDto> selected)
    {
        SelectedPreset = selected.SingleOrDefault();
        if (SelectedPreset != null)
        {
            foreach (var item in _allFields)
                if (SelectedPreset.Fields.Contains(item.Field))
                    item.Identifier = SelectedFields;
                else
                    item.Identifier = AllFields;
        }
        // Needed on both paths so the zones redraw after identifiers change in place.
        _container.Refresh();
    }

    /// <summary>
    /// Saves the current selected columns, in display order, as a named preset: first on the
    /// server, then in the user store in local storage, then in the dropdown list. Names shorter
    /// than two characters are rejected before any call is made.
    /// </summary>
    private async Task SavePreset()
    {
        if (SavePresetName.Length < 2)
        {
            await Services.App.DisplayMessage("Preset name too short.", OkayLevel.OK);
            return;
        }

        // Example: with FullName, AccountNumber and Status selected in that order, Fields becomes
        // those three values in the same order.
        ColumnPresetDto save = new() { Name = SavePresetName, Fields = SelectedFieldsCollection.Select(x => x.Field).ToList() };
        try
        {
            await Services.CreditorClient.SaveColumnPreset(save);
            // The local copy is updated only when the CP store exists and after the server save
            // has succeeded.
            if (Services.Users.Store.CP is { } data)
            {
                data.ColumnPresets.Add(save);
                await Services.Users.UpdateStoreToLocalStorage();
            }
        }
        catch (Exception ex)
        {
            // On failure the method returns early, so the dialog stays open and the typed name is
            // kept for another try.
            await Services.App.DisplayMessage(ex, null, OkayLevel.Error);
            return;
        }

        // The same preset object goes into Presets and, when present, into the store's
        // ColumnPresets list.
        Presets.Add(save);
        SelectedPreset = save;
        SavePresetName = string.Empty;
        // The dialog must already be open for Confirm to be clicked, so toggling it here closes
        // it.
        ShowSavePreset = !ShowSavePreset;
        StateHasChanged();
        // The new layout may change the table width, so the columns are expanded again.
        await Services.Javascript.ExpandColumn("debtorTable");
    }

    /// <summary>
    /// Stores the term that GetFromServer reads and starts a reload; the returned task is not
    /// awaited.
    /// </summary>
    private void OnSearch(string text)
    {
        SearchTerm = text;
        table.ReloadServerData();
    }

    /// <summary>
    /// Filters only the unselected fields. With two or more characters, each item in All Fields or
    /// Hide is shown when its Name contains the text, ignoring case, and hidden otherwise; selected
    /// fields are never touched. Example: typing "ab" keeps a field named "Table Total" and hides
    /// "Status". With zero or one character, every hidden item returns to All Fields.
    /// </summary>
    private void FieldSearchChanged(string searchterm)
    {
        if (searchterm.Length > 1)
        {
            foreach (var item in _allFields.Where(x => x.Identifier == AllFields || x.Identifier == Hide))
            {
                if (item.Name.Contains(searchterm, StringComparison.OrdinalIgnoreCase))
                    item.Identifier = AllFields;
                else
                    item.Identifier = Hide;
            }
        }
        else
        {
            foreach (var item in _allFields.Where(x => x.Identifier == Hide))
            {
                item.Identifier = AllFields;
            }
        }
        _container.Refresh();
    }

    /// <summary>
    /// Handles a drop into either zone. The item takes the target zone's identifier. When it lands
    /// in Current Fields it is also moved within _allFields so that its column position matches
    /// where it was dropped. Drops into All Fields are not reordered.
    /// </summary>
    private async Task FieldUpdated(MudItemDropInfo<DropItem> dropItem)
    {
        if (dropItem.Item is null)
            return;

        dropItem.Item.Identifier = dropItem.DropzoneIdentifier;
        if (dropItem.DropzoneIdentifier == SelectedFields)
        {
            // The item is removed first so that selected, and IndexInZone, count only the other
            // selected fields.
            _allFields.Remove(dropItem.Item);
            var selected = SelectedFieldsCollection.ToList();
            // Example: with the selected fields A, B and C and IndexInZone 1, the item goes at B's
            // index in _allFields, just before B. With IndexInZone 3 or more it goes right after
            // C, and with no other selected fields it goes to index 0.
            int index = dropItem.IndexInZone < selected.Count
                ? _allFields.IndexOf(selected[dropItem.IndexInZone])
                : (selected.Count > 0 ? _allFields.IndexOf(selected[^1]) + 1 : 0);
            _allFields.Insert(index, dropItem.Item);
        }

        // The layout no longer matches any preset, so the preset selection is cleared.
        await presetSelect.Clear();

        await Services.Javascript.ExpandColumn("debtorTable");
    }

    /// <summary>
    /// Called by the partner multi-select and reloads the table with the new keys; a change between
    /// zero, one and several selected creditors also decides whether the creditor column is drawn.
    /// </summary>
    private async Task FilterCreditors(IEnumerable<GroupByCountDto> selected)
    {
        SelectedCreditors = selected;
        await table.ReloadServerData();
    }

    /// <summary>
    /// Label text for a status or outcome value, used by the status select. The cast must match the
    /// list built by BuildStatusItems for the same Solution: StatusLstId for STHA and for the
    /// default case, and Outcome for InformalAgreement.
    /// </summary>
    private string FilterDesc(int value)
    {
        if (Solution == ReviveSuggestion.STHA)
        {
            return ((StatusLstId)value).GetZALVORODescription();
        }
        if (Solution == ReviveSuggestion.InformalAgreement)
        {
            return ((Outcome)value).GetDescription();
        }

        return ((StatusLstId)value).GetDescriptionShort();
    }

    /// <summary>
    /// SelectedValues of the status select is bound to SelectedStatuses, so storing the new set
    /// keeps the chips in step, and the reload sends it as StatusFilter.
    /// </summary>
    private void StatusFilterChanged(IEnumerable<int> statuses)
    {
        SelectedStatuses = statuses;
        table.ReloadServerData();
    }

    /// <summary>
    /// Server-data callback for the MudTable, called on paging, sorting and every ReloadServerData.
    /// It shows the busy overlay, builds a CreditorTableState from the table state and the page's
    /// filters, and returns the items with the total used by the pager.
    /// </summary>
    private async Task<TableData<CreditorsDebtorDto>> GetFromServer(TableState state)
    {
        IsBusy = true;
        StateHasChanged();

        // The sort label is the field's display description set in BuildSortHeader, so it is
        // mapped back to a CreditorField here. An empty or whitespace label sends no sort field.
        CreditorField? field = !string.IsNullOrWhiteSpace(state.SortLabel) ?
            state.SortLabel.GetFieldByDescription() : null;

        try
        {
            tableData = await Services.CreditorClient.GetDAContacts(
                new CreditorTableState()
                {
                    Page = state.Page,
                    PageSize = state.PageSize,
                    StatusFilter = SelectedStatuses.ToList(),
                    SortField = field,
                    SortDirection = state.SortDirection == SortDirection.Descending,
                    SearchTerm = SearchTerm,
                    SelectedCreditors = SelectedCreditors.Select(x => x.Key).ToList(),
                    LoginMode = LoginMode,
                    Solution = Solution
                });

            return new()
            {
                Items = tableData.Items,
                TotalItems = tableData.TotalItems,
            };
        }
        catch (Exception ex)
        {
            await Services.App.DisplayMessage(ex, null, OkayLevel.Error);
            // On error the pager receives an empty page and TotalItems is left at its default.
            return new()
            {
                Items = new List<CreditorsDebtorDto>()
            };
        }
        finally
        {
            // Runs on success and on failure, so the overlay is always removed.
            IsBusy = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Runs whenever parameters are set, and it rebuilds the field lists from scratch, so any
    /// column changes, field search and filters made earlier are lost. Solution picks one of three
    /// field sets, and LoginMode Manager adds fields. It then resets the filters, resets the
    /// presets, reloads the table if one exists, fetches the creditor groupings, and finally merges
    /// in any stored presets.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        if (Solution == ReviveSuggestion.STHA)
        {
            // STHA starts with five selected default fields. The capacity argument only presizes
            // the list.
            _defaultFields = new(5)
            {
                new() {Identifier = SelectedFields, Field = CreditorField.FullName},
                new() {Identifier = SelectedFields, Field = CreditorField.AccountNumber},
                new() {Identifier = SelectedFields, Field = CreditorField.Status},
                new() {Identifier = SelectedFields, Field = CreditorField.CustomerArrearsAmount},
                new() {Identifier = SelectedFields, Field = CreditorField.StatusAssignedTo},
            };

            // The copy constructor takes the five defaults and the initializer appends two more,
            // giving seven. DALastContact starts selected but is not in the Default preset, so
            // choosing Default moves it back to All Fields.
            _allFields = new(_defaultFields)
            {
                new() {Identifier = SelectedFields, Field = CreditorField.DALastContact},
                new() {Identifier = AllFields, Field = CreditorField.CustomerPreviousPaymentDate},
            };
        }
        else if (Solution == ReviveSuggestion.InformalAgreement)
        {
            // InformalAgreement has eight selected defaults, including the Outcome and balance
            // fields that RowTemplate renders with their own cells.
            _defaultFields = new(8)
            {
                new() {Identifier = SelectedFields, Field = CreditorField.FullName},
                new() {Identifier = SelectedFields, Field = CreditorField.AccountNumber},
                new() {Identifier = SelectedFields, Field = CreditorField.Status},
                new() {Identifier = SelectedFields, Field = CreditorField.Outcome},
                new() {Identifier = SelectedFields, Field = CreditorField.DividendBalanceRemaining},
                new() {Identifier = SelectedFields, Field = CreditorField.CustomerArrearsAmount},
                new() {Identifier = SelectedFields, Field = CreditorField.StatusAssignedTo},
                new() {Identifier = SelectedFields, Field = CreditorField.MediationAppArrearsActionBy},
            };
            // Eight defaults plus six optional fields gives fourteen, and fifteen for a Manager,
            // who also gets DividendAmount here.
            _allFields = new(_defaultFields)
            {
                new() {Identifier = AllFields, Field = CreditorField.NextReview},
                new() {Identifier = AllFields, Field = CreditorField.OwedBeforeDA},
                new() {Identifier = AllFields, Field = CreditorField.StatusLastUpdated},
                new() {Identifier = AllFields, Field = CreditorField.DALastContact},
                new() {Identifier = AllFields, Field = CreditorField.MediationAppArrears},
                new() {Identifier = AllFields, Field = CreditorField.CustomerPreviousPaymentDate},
            };

            // Together with the ShareDataWithApplicant addition below, a Manager in this mode gets
            // two extra optional fields.
            if (LoginMode == PortalUser.Manager)
                _allFields.Add(new() { Identifier = AllFields, Field = CreditorField.DividendAmount });
        }
        else
        {
            // The remaining solutions start with ten selected defaults and add twenty optional
            // fields below, for thirty in all.
            _defaultFields = new(10)
            {
                new() {Identifier = SelectedFields, Field = CreditorField.FullName},
                new() {Identifier = SelectedFields, Field = CreditorField.AccountNumber},
                new() {Identifier = SelectedFields, Field = CreditorField.Status},
                new() {Identifier = SelectedFields, Field = CreditorField.ContactDate},
                new() {Identifier = SelectedFields, Field = CreditorField.ArrangementId},
                new() {Identifier = SelectedFields, Field = CreditorField.DividendAmount},
                new() {Identifier = SelectedFields, Field = CreditorField.DividendBalanceRemaining},
                new() {Identifier = SelectedFields, Field = CreditorField.OwedBeforeDA},
                new() {Identifier = SelectedFields, Field = CreditorField.StatusLastUpdated},
                new() {Identifier = SelectedFields, Field = CreditorField.CustomerPreviousPaymentDate},
            };
            _allFields = new(_defaultFields)
            {
                new() {Identifier = AllFields, Field = CreditorField.BrokenDate},
                new() {Identifier = AllFields, Field = CreditorField.BrokenReason},
                new() {Identifier = AllFields, Field = CreditorField.StartDate},
                new() {Identifier = AllFields, Field = CreditorField.EndDate},
                new() {Identifier = AllFields, Field = CreditorField.RepaymentScheduleStatus},
                new() {Identifier = AllFields, Field = CreditorField.NextReview},
                new() {Identifier = AllFields, Field = CreditorField.TSACaseManager},
                new() {Identifier = AllFields, Field = CreditorField.DACaseManager},
                new() {Identifier = AllFields, Field = CreditorField.DADebtFrom},
                new() {Identifier = AllFields, Field = CreditorField.DADebtTo},
                new() {Identifier = AllFields, Field = CreditorField.DALoggedInContacts},
                new() {Identifier = AllFields, Field = CreditorField.IncomeExpenditureDate},
                new() {Identifier = AllFields, Field = CreditorField.ClientProgressDate},
                new() {Identifier = AllFields, Field = CreditorField.FinalizedDate},
                new() {Identifier = AllFields, Field = CreditorField.DALastContact},
                new() {Identifier = AllFields, Field = CreditorField.MediationReason},
                new() {Identifier = AllFields, Field = CreditorField.StatusAssignedTo},
                new() {Identifier = AllFields, Field = CreditorField.NextMediationAppointment},
                new() {Identifier = AllFields, Field = CreditorField.PaymentArrangementId},
                new() {Identifier = AllFields, Field = CreditorField.MediationDate}
            };
        }
        // Applies to all three solutions, after the solution-specific lists are complete.
        if (LoginMode == PortalUser.Manager)
            _allFields.Add(new() { Identifier = AllFields, Field = CreditorField.ShareDataWithApplicant });

        // Filters start empty. The status select is bound to SelectedStatuses and shows the reset,
        // but the partner select is not given SelectedValues, so its own display is not driven by
        // this field.
        SelectedStatuses = new HashSet<int>();
        SelectedCreditors = new HashSet<GroupByCountDto>();

        // Names are set once every item exists; they feed the field search, the editor list, the
        // column headers and the sort labels.
        foreach (var item in _allFields)
            item.Name = item.Field.GetDescription(Solution);

        // The Default preset records Field values, not DropItem objects, so later moves in the
        // editor do not change it.
        Presets = new(1)
        {
            new ColumnPresetDto(){ Name = "Default", Fields = _defaultFields.Select(x => x.Field).ToList()}
        };

        // On the first call the table has not rendered yet and is still null; its first load then
        // comes from the table itself. On later calls the table is reloaded with the new Solution
        // and the cleared filters.
        if (table is not null)
            await table.ReloadServerData();

        // Cleared before the request, so after a failure it stays empty and the toolbar shows a
        // blank partner name.
        Creditors.Clear();
        try
        {
            List<GroupByCountDto> creditors = await Services.CreditorClient.GetCreditorGroupings(new CreditorTableState() { Solution = Solution, LoginMode = LoginMode });
            Creditors.AddRange(creditors);
        }
        catch (Exception ex)
        {
            await Services.App.DisplayMessage(ex, null, OkayLevel.Error);
        }

        // With a CP store, the presets become Default followed by the stored presets. First cannot
        // fail here because Default was just added. Without a store, only Default is offered.
        if (Services.Users.Store.CP is { } data)
        {
            ColumnPresetDto def = Presets.First(x => x.Name == "Default");
            Presets.Clear();
            Presets.Add(def);
            Presets.AddRange(data.ColumnPresets);
        }
    }

    /// <summary>
    /// Opens the summary for a row. It loads the summary onto the row object, keeps it as
    /// CurrentSummary in the user store, writes the store to local storage, and then clicks the
    /// hidden destination-link anchor, which targets a new tab. Nothing happens when there is no CP
    /// store or when IsBusy is already set, so double clicks are ignored.
    /// </summary>
    private async Task LoadSummaryPage(CreditorsDebtorDto debtor)
    {
        if (IsBusy) { return; }

        IsBusy = true;
        try
        {
            if (Services.Users.Store.CP is { } data)
            {
                debtor.DebtorSummary = await Services.CreditorClient.LoadDebtorSummary(new LoadDebtorDto()
                {
                    Debtor = debtor,
                    Table = new CreditorTableState()
                    {
                        LoginMode = LoginMode,
                    }
                });
                data.CurrentSummary = debtor;
                // Runs before the link click, so the stored summary is already saved when the new
                // tab opens.
                await Services.Users.UpdateStoreToLocalStorage();

                await Services.Javascript.TriggerClick("#destination-link");
            }
        }
        catch (Exception ex)
        {
            // The account number is put before the exception message so the user can tell which
            // row failed.
            await Services.App.DisplayMessage(((AccountDto)debtor).AccountNumber + " " + ex.Message, OkayLevel.Error);
        }
        finally
        {
            // The busy flag is cleared on every path; the event callback that called this method
            // triggers the re-render that hides the overlay.
            IsBusy = false;
        }
    }

    /// <summary>
    /// Asks the server for an export of all rows and opens the returned token, cast to a string, in
    /// a new tab. The request carries Solution, LoginMode and the status filter only; it carries no
    /// search term, creditor selection, sort or paging.
    /// </summary>
    private async Task ExportCsv()
    {
        if (IsBusy) return;

        IsBusy = true;
        try
        {
            TokenDto token = await Services.CreditorClient.ExportAll(
                new CreditorTableState()
                {
                    Solution = Solution,
                    LoginMode = LoginMode,
                    StatusFilter = SelectedStatuses.ToList()
                });

            await Services.Javascript.OpenInNewTab((string)token);
        }
        catch (Exception ex)
        {
            await Services.App.DisplayMessage(ex, "There was a problem generating your PDF.", OkayLevel.Error);
        }
        finally { IsBusy = false; }
    }

    /// <summary>
    /// Builds the page by hand. The three dialogs come first, then the main container, then the
    /// hidden anchor. Sequence numbers are fixed literals at each call site because Blazor's diff
    /// matches frames between renders by sequence. Helpers that build a separate RenderFragment get
    /// their own builder, so they may start again at 0.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        BuildEditFiltersDialog(builder);
        BuildEditColumnsDialog(builder);
        BuildSavePresetDialog(builder);

        builder.OpenElement(181, "div");
        builder.AddAttribute(182, "class", "debtor-list");
        builder.OpenComponent<MudContainer>(184);
        builder.AddComponentParameter(185, "MaxWidth", MaxWidth.ExtraLarge);
        builder.AddComponentParameter(186, "ChildContent", (RenderFragment)BuildAccounts);
        builder.CloseComponent();
        builder.CloseElement();

        // Empty anchor with no visible content; LoadSummaryPage clicks it through JavaScript by
        // its id to open the debtor-summary route in a new tab.
        builder.OpenElement(464, "a");
        builder.AddAttribute(465, "id", "destination-link");
        builder.AddAttribute(466, "href", Services.App.BaseRoute.ToString() + "debtor-summary");
        builder.AddAttribute(467, "target", "_blank");
        builder.CloseElement();
    }

    /// <summary>
    /// Content added this way is rendered as encoded text; a null value renders nothing.
    /// </summary>
    private static RenderFragment Text(string? text) => builder => builder.AddContent(0, text);

    /// <summary>
    /// Inserts raw markup; here it is only called with constant icon tags.
    /// </summary>
    private static RenderFragment Markup(string markup) => builder => builder.AddMarkupContent(0, markup);

    /// <summary>
    /// Shared dialog title: primary-colored text at the typography level the caller chooses.
    /// </summary>
    private static RenderFragment DialogTitle(string title, Typo typo) => builder =>
    {
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Color", Color.Primary);
        builder.AddComponentParameter(2, "Typo", typo);
        builder.AddComponentParameter(3, "ChildContent", Text(title));
        builder.CloseComponent();
    };

    /// <summary>
    /// Dialog that lists the names of the currently selected fields; its Apply button only toggles
    /// the dialog's visibility. Visible and VisibleChanged keep ShowEditFilters in step when the
    /// close button is used.
    /// </summary>
    private void BuildEditFiltersDialog(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddComponentParameter(1, "Options", new DialogOptions { CloseButton = true, FullWidth = true, MaxWidth = MaxWidth.Medium });
        builder.AddComponentParameter(2, "Visible", ShowEditFilters);
        builder.AddComponentParameter(3, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => ShowEditFilters = value));
        builder.AddComponentParameter(4, "TitleContent", DialogTitle("Edit Filters", Typo.h4));
        builder.AddComponentParameter(10, "DialogContent", (RenderFragment)(content =>
        {
            foreach (var item in SelectedFieldsCollection)
            {
                content.OpenComponent<MudText>(11);
                content.AddComponentParameter(12, "ChildContent", Text(item.Name));
                content.CloseComponent();
            }
        }));
        builder.AddComponentParameter(14, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(15);
            actions.AddComponentParameter(16, "Variant", Variant.Filled);
            actions.AddComponentParameter(17, "Color", Color.Primary);
            actions.AddComponentParameter(18, "EndIcon", "fa-duotone fa-check");
            actions.AddComponentParameter(19, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowEditFilters = !ShowEditFilters));
            actions.AddComponentParameter(20, "ChildContent", Text("Apply"));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Column editor dialog: the drop container is its content and the Select All, Clear, Save and
    /// Close buttons are its actions.
    /// </summary>
    private void BuildEditColumnsDialog(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(23);
        builder.AddComponentParameter(24, "Options", new DialogOptions { CloseButton = true, FullWidth = true, MaxWidth = MaxWidth.Medium });
        builder.AddComponentParameter(25, "Visible", ShowEditColumns);
        builder.AddComponentParameter(26, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => ShowEditColumns = value));
        builder.AddComponentParameter(27, "TitleContent", DialogTitle("Edit Columns", Typo.h4));
        builder.AddComponentParameter(33, "DialogContent", (RenderFragment)BuildColumnsContainer);
        builder.AddComponentParameter(112, "DialogActions", (RenderFragment)BuildColumnsActions);
        builder.CloseComponent();
    }

    /// <summary>
    /// Two drop zones over the same _allFields list. ItemsSelector places each item in the zone
    /// whose identifier equals its Identifier, CanDrop blocks removal of the required fields, and
    /// ItemDropped goes to FieldUpdated.
    /// </summary>
    private void BuildColumnsContainer(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDropContainer<DropItem>>(34);
        builder.AddComponentParameter(35, "CanDrop", new Func<DropItem, string, bool>(CanDrop));
        builder.AddComponentParameter(36, "Style", "gap: 12px; justify-content: space-evenly;");
        builder.AddComponentParameter(37, "ApplyDropClassesOnDragStarted", true);
        // The live list is passed by reference, so in-place identifier changes need
        // _container.Refresh to be drawn.
        builder.AddComponentParameter(38, "Items", (IEnumerable<DropItem>)_allFields);
        builder.AddComponentParameter(39, "ItemsSelector", new Func<DropItem, string, bool>((item, dropzone) => item.Identifier == dropzone));
        builder.AddComponentParameter(40, "ItemDropped", EventCallback.Factory.Create<MudItemDropInfo<DropItem>>(this, FieldUpdated));
        builder.AddComponentParameter(41, "Class", "d-flex flex-wrap flex-grow-1");
        builder.AddComponentParameter(42, "ChildContent", (RenderFragment)(zones =>
        {
            zones.OpenElement(43, "div");
            zones.AddAttribute(44, "style", "margin: 12px; width: 420px;");
            // The left column holds the All Fields heading, the field search box and its zone. The
            // right column holds the Current Fields heading, the preset select and its zone.
            BuildZoneHeading(zones, 46, AllFields);
            zones.OpenComponent<MudTextField<string>>(52);
            zones.AddComponentParameter(53, "Placeholder", "Search Fields");
            zones.AddComponentParameter(54, "Clearable", true);
            zones.AddComponentParameter(55, "Immediate", true);
            zones.AddComponentParameter(56, "Variant", Variant.Outlined);
            // Immediate makes the search run on every keystroke rather than on blur.
            zones.AddComponentParameter(57, "ValueChanged", EventCallback.Factory.Create<string>(this, FieldSearchChanged));
            zones.CloseComponent();
            BuildDropZone(zones, 59, AllFields, null);
            zones.CloseElement();

            zones.OpenElement(74, "div");
            zones.AddAttribute(75, "style", "margin: 12px; width: 420px;");
            BuildZoneHeading(zones, 77, SelectedFields);
            zones.OpenComponent<MudSelect<ColumnPresetDto>>(83);
            zones.AddComponentParameter(84, "Clearable", true);
            zones.AddComponentParameter(85, "Placeholder", "Select Preset");
            zones.AddComponentParameter(86, "Variant", Variant.Outlined);
            // Choosing or clearing a preset calls SetPreset with the selected values.
            zones.AddComponentParameter(87, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<ColumnPresetDto>>(this, SetPreset));
            zones.AddComponentParameter(88, "ChildContent", (RenderFragment)(items =>
            {
                foreach (ColumnPresetDto preset in Presets)
                {
                    items.OpenComponent<MudSelectItem<ColumnPresetDto>>(89);
                    items.AddComponentParameter(90, "Value", preset);
                    items.CloseComponent();
                }
            }));
            // The captured select lets SelectAllFields, ClearAllFields and FieldUpdated clear the
            // preset after a manual change.
            zones.AddComponentReferenceCapture(91, value => presetSelect = (MudSelect<ColumnPresetDto>)value);
            zones.CloseComponent();
            BuildDropZone(zones, 93, SelectedFields, "mud-border-success");
            zones.CloseElement();
        }));
        // Each item is drawn as a list entry showing its display name.
        builder.AddComponentParameter(108, "ItemRenderer", (RenderFragment<DropItem>)(context => item =>
        {
            item.OpenComponent<MudListItem<string>>(109);
            item.AddComponentParameter(110, "Text", context.Name);
            item.CloseComponent();
        }));
        builder.AddComponentReferenceCapture(111, value => _container = (MudDropContainer<DropItem>)value);
        builder.CloseComponent();
    }

    /// <summary>
    /// Uses the sequence numbers from sequence to sequence+3. The callers pass 46 and 77, so 49 and
    /// 80 are the last ones used and do not meet the literals that follow at 52 and 83.
    /// </summary>
    private static void BuildZoneHeading(RenderTreeBuilder builder, int sequence, string heading)
    {
        builder.OpenComponent<MudText>(sequence);
        builder.AddComponentParameter(sequence + 1, "Typo", Typo.h5);
        builder.AddComponentParameter(sequence + 2, "Color", Color.Secondary);
        builder.AddComponentParameter(sequence + 3, "ChildContent", Text(heading));
        builder.CloseComponent();
    }

    /// <summary>
    /// Draws a fixed-height scrolling paper with a reorderable drop zone for one identifier, using
    /// sequence to sequence+4. The callers pass 59 and 93, which end at 63 and 97, below the next
    /// literals 74 and 108.
    /// </summary>
    private static void BuildDropZone(RenderTreeBuilder builder, int sequence, string identifier, string? canDropClass)
    {
        builder.OpenComponent<MudPaper>(sequence);
        builder.AddComponentParameter(sequence + 1, "Style", "margin-top: 12px;");
        builder.AddComponentParameter(sequence + 2, "Height", "380px");
        builder.AddComponentParameter(sequence + 3, "Elevation", 5);
        builder.AddComponentParameter(sequence + 4, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudList<string>>(0);
            paper.AddComponentParameter(2, "Class", "d-flex flex-column mud-height-full");
            paper.AddComponentParameter(3, "Style", "overflow-y: scroll;");
            paper.AddComponentParameter(4, "ChildContent", (RenderFragment)(list =>
            {
                list.OpenComponent<MudDropZone<DropItem>>(0);
                // Only the Current Fields zone gets a highlight class; the same sequence number is
                // used whether or not the attribute is added.
                if (canDropClass != null)
                    list.AddComponentParameter(1, "CanDropClass", canDropClass);
                list.AddComponentParameter(2, "Identifier", identifier);
                list.AddComponentParameter(3, "Class", "flex-grow-1");
                list.AddComponentParameter(4, "AllowReorder", true);
                list.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Action bar of the column editor; the spacer pushes Save and Close to the right of Select All
    /// and Clear.
    /// </summary>
    private void BuildColumnsActions(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudButton>(113);
        builder.AddComponentParameter(114, "Variant", Variant.Filled);
        // The lambda returns SelectAllFields' task, so the callback awaits it before re-rendering.
        builder.AddComponentParameter(115, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectAllFields()));
        builder.AddComponentParameter(116, "EndIcon", "fa-duotone fa-arrow-right");
        builder.AddComponentParameter(117, "ChildContent", Text("Select All"));
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(120);
        builder.AddComponentParameter(121, "Style", "margin-left: 12px;");
        builder.AddComponentParameter(122, "Variant", Variant.Filled);
        builder.AddComponentParameter(123, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearAllFields));
        builder.AddComponentParameter(124, "StartIcon", "fa-duotone fa-arrow-left");
        builder.AddComponentParameter(125, "ChildContent", Text("Clear"));
        builder.CloseComponent();

        builder.OpenComponent<MudSpacer>(128);
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(130);
        // While a preset is chosen the layout already has a name, so saving is allowed only once
        // the selection is cleared.
        builder.AddComponentParameter(131, "Disabled", SelectedPreset != null);
        builder.AddComponentParameter(132, "Variant", Variant.Filled);
        builder.AddComponentParameter(133, "Color", Color.Secondary);
        builder.AddComponentParameter(134, "StartIcon", "fa-duotone fa-check");
        builder.AddComponentParameter(135, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowSavePreset = !ShowSavePreset));
        builder.AddComponentParameter(136, "ChildContent", Text("Save"));
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(139);
        builder.AddComponentParameter(140, "Style", "margin-left: 12px;");
        builder.AddComponentParameter(141, "Variant", Variant.Filled);
        builder.AddComponentParameter(142, "Color", Color.Primary);
        builder.AddComponentParameter(143, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowEditColumns = !ShowEditColumns));
        builder.AddComponentParameter(144, "ChildContent", Text("Close"));
        builder.CloseComponent();
    }

    /// <summary>
    /// Small dialog asking for the preset name. The text field writes to SavePresetName, and
    /// Confirm runs SavePreset, which checks the length and closes the dialog on success.
    /// </summary>
    private void BuildSavePresetDialog(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(147);
        builder.AddComponentParameter(148, "Options", new DialogOptions { CloseButton = true, FullWidth = true, MaxWidth = MaxWidth.Small });
        builder.AddComponentParameter(149, "Visible", ShowSavePreset);
        builder.AddComponentParameter(150, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => ShowSavePreset = value));
        builder.AddComponentParameter(151, "TitleContent", DialogTitle("Save Preset", Typo.h5));
        builder.AddComponentParameter(157, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudText>(158);
            content.AddComponentParameter(159, "Style", "margin-bottom: 20px;");
            content.AddComponentParameter(160, "GutterBottom", true);
            content.AddComponentParameter(161, "Typo", Typo.h6);
            content.AddComponentParameter(162, "Color", Color.Secondary);
            content.AddComponentParameter(163, "ChildContent", Text("Preset Name"));
            content.CloseComponent();

            content.OpenComponent<MudTextField<string>>(166);
            content.AddComponentParameter(167, "Variant", Variant.Outlined);
            // Text and TextChanged are bound together so the typed name survives re-renders and is
            // cleared after a save.
            content.AddComponentParameter(168, "Text", SavePresetName);
            content.AddComponentParameter(169, "TextChanged", EventCallback.Factory.Create<string>(this, value => SavePresetName = value));
            content.CloseComponent();
        }));
        builder.AddComponentParameter(170, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenElement(171, "div");
            actions.AddAttribute(172, "style", "padding: 18px;");
            actions.OpenComponent<MudButton>(174);
            actions.AddComponentParameter(175, "Variant", Variant.Filled);
            actions.AddComponentParameter(176, "Color", Color.Primary);
            actions.AddComponentParameter(177, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SavePreset));
            actions.AddComponentParameter(178, "ChildContent", Text("Confirm"));
            actions.CloseComponent();
            actions.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Page body: the Accounts heading, a subtitle naming the solution, and the paper that holds
    /// the table.
    /// </summary>
    private void BuildAccounts(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(187);
        builder.AddComponentParameter(188, "Typo", Typo.h4);
        builder.AddComponentParameter(189, "Color", Color.Tertiary);
        builder.AddComponentParameter(190, "ChildContent", Text("Accounts"));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(193);
        builder.AddComponentParameter(194, "Typo", Typo.h6);
        builder.AddComponentParameter(195, "Style", "color: white;");
        // The description for Solution, with a fallback description, is made plural by adding "s".
        builder.AddComponentParameter(196, "ChildContent", Text(ReviveSuggestions.GetDescription(Solution, "Debt Management Solution") + "s"));
        builder.CloseComponent();

        builder.OpenComponent<MudPaper>(199);
        builder.AddComponentParameter(200, "Elevation", 5);
        builder.AddComponentParameter(201, "Style", "margin-top: 16px; padding: 20px; position: relative;");
        builder.AddComponentParameter(202, "ChildContent", (RenderFragment)BuildTablePaper);
        builder.CloseComponent();
    }

    /// <summary>
    /// Paper content: the busy overlay, the toolbar, then the table. The overlay is absolutely
    /// positioned within the paper, which has position relative.
    /// </summary>
    private void BuildTablePaper(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudOverlay>(203);
        builder.AddComponentParameter(204, "DarkBackground", true);
        builder.AddComponentParameter(205, "Absolute", true);
        builder.AddComponentParameter(206, "Visible", IsBusy);
        // Lets the overlay clear IsBusy itself if it reports a visibility change.
        builder.AddComponentParameter(207, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => IsBusy = value));
        builder.AddComponentParameter(208, "ChildContent", (RenderFragment)(overlay =>
        {
            overlay.OpenComponent<Loading>(209);
            overlay.CloseComponent();
        }));
        builder.CloseComponent();

        BuildToolbar(builder);

        builder.OpenComponent<MudTable<CreditorsDebtorDto>>(339);
        // The cancellation token from MudTable is discarded, so a reload that has started runs to
        // completion.
        builder.AddComponentParameter(340, "ServerData", new Func<TableState, CancellationToken, Task<TableData<CreditorsDebtorDto>>>((state, _) => GetFromServer(state)));
        builder.AddComponentParameter(341, "Height", "660px");
        builder.AddComponentParameter(342, "Style", "margin-top: 12px;");
        builder.AddComponentParameter(343, "Dense", true);
        builder.AddComponentParameter(344, "Loading", IsBusy);
        builder.AddComponentParameter(345, "Elevation", 8);
        builder.AddComponentParameter(346, "LoadingProgressColor", Color.Primary);
        // The pager hides its rows-per-page choice, so every request asks for pages of 25.
        builder.AddComponentParameter(347, "RowsPerPage", 25);
        builder.AddComponentParameter(348, "Bordered", false);
        builder.AddComponentParameter(349, "Hover", true);
        builder.AddComponentParameter(350, "Striped", true);
        builder.AddComponentParameter(351, "FixedHeader", true);
        builder.AddComponentParameter(352, "FixedFooter", true);
        builder.AddComponentParameter(353, "HorizontalScrollbar", true);
        // This id is the one passed to ExpandColumn after renders, preset saves and field drops.
        builder.AddComponentParameter(354, "id", "debtorTable");
        builder.AddComponentParameter(355, "HeaderContent", (RenderFragment)BuildHeaderContent);
        builder.AddComponentParameter(383, "RowTemplate", (RenderFragment<CreditorsDebtorDto>)RowTemplate);
        builder.AddComponentParameter(459, "PagerContent", (RenderFragment)(pager =>
        {
            pager.OpenComponent<MudTablePager>(460);
            pager.AddComponentParameter(461, "HideRowsPerPage", true);
            pager.CloseComponent();
        }));
        // The captured table is used by OnSearch, StatusFilterChanged, FilterCreditors, the
        // refresh button and OnParametersSetAsync to reload data.
        builder.AddComponentReferenceCapture(462, value => table = (MudTable<CreditorsDebtorDto>)value);
        builder.CloseComponent();
    }

    /// <summary>
    /// Toolbar row: refresh, search, partner filter or partner name, status filter, then Edit
    /// Columns and Export All on the right.
    /// </summary>
    private void BuildToolbar(RenderTreeBuilder builder)
    {
        builder.OpenElement(211, "div");
        builder.AddAttribute(212, "class", "revive-table-toolbar");

        builder.OpenComponent<CustomButton>(214);
        builder.AddComponentParameter(215, "Class", "icon primary");
        // Reloads with the current page, sort and filters.
        builder.AddComponentParameter(216, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => table.ReloadServerData()));
        builder.AddComponentParameter(217, "ChildContent", Markup("<i class=\"fa-duotone fa-rotate-right\"></i>"));
        builder.CloseComponent();

        builder.OpenElement(220, "div");
        builder.AddAttribute(221, "class", "search-bar-container grey-secondary hide-filter");
        builder.OpenComponent<CustomTextField<string>>(223);
        // Each value change stores the term and reloads, so clearing the box reloads the
        // unfiltered list.
        builder.AddComponentParameter(224, "ValueChanged", EventCallback.Factory.Create<string>(this, s => OnSearch(s)));
        builder.AddComponentParameter(225, "Placeholder", "Name or Account Number...");
        builder.AddComponentParameter(226, "Clearable", true);
        builder.AddComponentParameter(227, "SpellCheck", false);
        builder.CloseComponent();

        builder.OpenComponent<CustomButton>(229);
        builder.AddComponentParameter(230, "Class", "icon empty hidden");
        builder.AddComponentParameter(231, "ChildContent", Markup("<i class=\"fa-solid fa-gear\"></i>"));
        builder.CloseComponent();

        builder.OpenComponent<CustomButton>(234);
        builder.AddComponentParameter(235, "Class", "icon secondary");
        // Repeats the last search with the stored term.
        builder.AddComponentParameter(236, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnSearch(SearchTerm)));
        builder.AddComponentParameter(237, "ChildContent", Markup("<i class=\"fa-solid fa-magnifying-glass\"></i>"));
        builder.CloseComponent();
        builder.CloseElement();

        // With two or more groupings the user picks partners, each shown with a tenant icon and
        // "Name (Count)". With one grouping its name is shown as text; with none the text is
        // empty.
        if (Creditors.Count > 1)
        {
            builder.OpenComponent<MudSelect<GroupByCountDto>>(239);
            builder.AddComponentParameter(240, "Placeholder", "Partner");
            builder.AddComponentParameter(241, "SelectAll", false);
            builder.AddComponentParameter(242, "Adornment", Adornment.Start);
            builder.AddComponentParameter(243, "AdornmentIcon", "fa-duotone fa-building");
            builder.AddComponentParameter(244, "Variant", Variant.Outlined);
            builder.AddComponentParameter(245, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<GroupByCountDto>>(this, FilterCreditors));
            builder.AddComponentParameter(246, "Clearable", true);
            builder.AddComponentParameter(247, "MultiSelection", true);
            builder.AddComponentParameter(248, "ChildContent", (RenderFragment)(items =>
            {
                foreach (GroupByCountDto item in Creditors)
                {
                    items.OpenComponent<MudSelectItem<GroupByCountDto>>(249);
                    items.AddComponentParameter(250, "Value", item);
                    items.AddComponentParameter(251, "ChildContent", (RenderFragment)(content =>
                    {
                        content.OpenComponent<PrilarenTenantIcon>(252);
                        content.AddComponentParameter(253, "Style", "margin-right: 8px; display: inline-block !important;");
                        content.AddComponentParameter(254, "CntId", (int?)item.Key);
                        content.AddComponentParameter(255, "Tenant", item.Tenant);
                        content.CloseComponent();

                        content.OpenComponent<MudText>(257);
                        content.AddComponentParameter(258, "Style", "display: inline;");
                        content.AddComponentParameter(259, "ChildContent", Text($"{item.Name} ({item.Count})"));
                        content.CloseComponent();
                    }));
                    items.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<MudText>(261);
            builder.AddComponentParameter(262, "Color", Color.Info);
            builder.AddComponentParameter(263, "ChildContent", Text(Creditors.FirstOrDefault()?.Name));
            builder.CloseComponent();
        }

        // Multi-select over the int values from BuildStatusItems. ToStringFunc uses FilterDesc, so
        // the chosen values are shown with the description for the current Solution.
        builder.OpenComponent<MudSelect<int>>(265);
        builder.AddComponentParameter(266, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<int>>(this, StatusFilterChanged));
        builder.AddComponentParameter(267, "MultiSelection", true);
        builder.AddComponentParameter(268, "SelectedValues", SelectedStatuses);
        builder.AddComponentParameter(269, "Placeholder", Solution == ReviveSuggestion.InformalAgreement ? "All Outcomes" : "All Statuses");
        builder.AddComponentParameter(270, "Adornment", Adornment.Start);
        builder.AddComponentParameter(271, "AdornmentIcon", "fa-duotone fa-filter-list");
        builder.AddComponentParameter(272, "ToStringFunc", new Func<int, string>(FilterDesc));
        builder.AddComponentParameter(273, "Variant", Variant.Outlined);
        builder.AddComponentParameter(274, "ChildContent", (RenderFragment)BuildStatusItems);
        builder.CloseComponent();

        builder.OpenComponent<MudSpacer>(321);
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(323);
        builder.AddComponentParameter(324, "Variant", Variant.Filled);
        builder.AddComponentParameter(325, "Color", Color.Primary);
        builder.AddComponentParameter(326, "StartIcon", "fa-duotone fa-columns-3");
        builder.AddComponentParameter(327, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowEditColumns = !ShowEditColumns));
        builder.AddComponentParameter(328, "ChildContent", Text("Edit Columns"));
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(331);
        builder.AddComponentParameter(332, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ExportCsv));
        builder.AddComponentParameter(333, "Variant", Variant.Filled);
        builder.AddComponentParameter(334, "EndIcon", "fa-duotone fa-file-arrow-down");
        builder.AddComponentParameter(335, "Color", Color.Primary);
        builder.AddComponentParameter(336, "ChildContent", Text("Export All"));
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// Builds the status filter options for the current Solution. STHA and InformalAgreement items
    /// have no label of their own, so their text comes from the select. The default case gives
    /// three labeled values.
    /// </summary>
    private void BuildStatusItems(RenderTreeBuilder builder)
    {
        if (Solution == ReviveSuggestion.STHA)
        {
            foreach (int status in new[] { 55, 56, 57 })
                BuildStatusItem(builder, status, null);
            return;
        }
        if (Solution == ReviveSuggestion.InformalAgreement)
        {
            // The array order is the display order in the dropdown, not numeric order.
            foreach (int outcome in new[] { 1, 2, 8, 3, 4, 7, 5, 6 })
                BuildStatusItem(builder, outcome, null);
            return;
        }

        BuildStatusItem(builder, 18, "Active");
        BuildStatusItem(builder, 19, "Complete");
        BuildStatusItem(builder, 20, "Terminated");
    }

    /// <summary>
    /// One option; its ChildContent is added only when a label is given.
    /// </summary>
    private static void BuildStatusItem(RenderTreeBuilder builder, int value, string? label)
    {
        builder.OpenComponent<MudSelectItem<int>>(0);
        builder.AddComponentParameter(1, "Value", value);
        if (label != null)
            builder.AddComponentParameter(2, "ChildContent", Text(label));
        builder.CloseComponent();
    }

    /// <summary>
    /// Header row, which must match RowTemplate in both order and conditions or the cells will
    /// shift under the wrong headers. FullName always comes first, then the creditor column, then
    /// each selected field except FullName. Example: with three groupings the creditor column shows
    /// when zero or two are selected, but not when exactly one is.
    /// </summary>
    private void BuildHeaderContent(RenderTreeBuilder builder)
    {
        BuildSortHeader(builder, CreditorField.FullName.GetDescription(Solution));

        if (Creditors.Count > 1 && SelectedCreditors.Count() != 1)
            BuildSortHeader(builder, CreditorField.CreditorName.GetDescription(Solution));

        foreach (var item in SelectedFieldsCollection)
            if (item.Field != CreditorField.FullName)
                BuildSortHeader(builder, item.Name);
    }

    /// <summary>
    /// Sortable header whose SortLabel is the display label itself; GetFromServer turns it back
    /// into a CreditorField by description.
    /// </summary>
    private static void BuildSortHeader(RenderTreeBuilder builder, string label)
    {
        builder.OpenComponent<MudTh>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTableSortLabel<CreditorsDebtorDto>>(0);
            header.AddComponentParameter(1, "SortLabel", label);
            header.AddComponentParameter(2, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenComponent<MudText>(0);
                text.AddComponentParameter(1, "Style", "color: white;");
                text.AddComponentParameter(2, "ChildContent", Text(label));
                text.CloseComponent();
            }));
            header.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// One table row. The first cell is a link with the debtor's name, titled with the contact id,
    /// and clicking it runs LoadSummaryPage. The creditor cell follows under the same condition as
    /// its header. Then one cell is drawn for each selected field in header order.
    /// </summary>
    private RenderFragment RowTemplate(CreditorsDebtorDto context) => builder =>
    {
        builder.OpenComponent<MudTd>(384);
        builder.AddComponentParameter(385, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<MudLink>(386);
            cell.AddComponentParameter(387, "title", context.Id.CntId);
            cell.AddComponentParameter(388, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LoadSummaryPage(context)));
            cell.AddComponentParameter(389, "Target", "_blank");
            cell.AddComponentParameter(390, "ChildContent", (RenderFragment)(link => link.AddContent(391, context.FullName())));
            cell.CloseComponent();
        }));
        builder.CloseComponent();

        if (Creditors.Count > 1 && SelectedCreditors.Count() != 1)
        {
            builder.OpenComponent<MudTd>(392);
            builder.AddComponentParameter(393, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudText>(394);
                cell.AddComponentParameter(395, "Color", Color.Info);
                cell.AddComponentParameter(396, "ChildContent", (RenderFragment)(text =>
                {
                    text.OpenComponent<PrilarenTenantIcon>(397);
                    text.AddComponentParameter(398, "Style", "margin-right: 4px; display: inline-block !important;");
                    text.AddComponentParameter(399, "Tenant", context.Tenant);
                    text.AddComponentParameter(400, "CntId", (int?)context.CreditorCntId);
                    text.CloseComponent();

                    text.OpenElement(402, "span");
                    text.AddContent(404, ((AccountDto)context).CreditorName);
                    text.CloseElement();
                }));
                cell.CloseComponent();
            }));
            builder.CloseComponent();
        }

        foreach (CreditorField field in SelectedFieldsCollection.Select(x => x.Field))
        {
            // Each field kind gets its own renderer and its own sequence range, so cells of
            // different kinds are not matched against each other by the diff. FullName is skipped
            // because the name cell is always drawn first.
            switch (field)
            {
                case CreditorField.AccountNumber:
                    BuildCell(builder, 405, AccountNumberCell(field, context));
                    break;
                case CreditorField.CustomerPreviousPaymentDate:
                case CreditorField.MediationAppArrearsActionBy:
                    BuildCell(builder, 415, DateCell(field, context));
                    break;
                case CreditorField.Outcome:
                    BuildCell(builder, 424, MediationStatusCell(field, context));
                    break;
                case CreditorField.DividendBalanceRemaining:
                    BuildCell(builder, 434, BalanceCell(field, context));
                    break;
                case CreditorField.FullName:
                    break;
                default:
                    BuildCell(builder, 449, DefaultCell(field, context));
                    break;
            }
        }
    };

    /// <summary>
    /// Wraps content in a table cell using sequence and sequence+1.
    /// </summary>
    private static void BuildCell(RenderTreeBuilder builder, int sequence, RenderFragment content)
    {
        builder.OpenComponent<MudTd>(sequence);
        builder.AddComponentParameter(sequence + 1, "ChildContent", content);
        builder.CloseComponent();
    }

    /// <summary>
    /// Shared fallback shown in the error color when a field has no value; it has its own builder,
    /// so its sequence numbers do not clash with the caller's.
    /// </summary>
    private static void BuildDash(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(20);
        builder.AddComponentParameter(21, "Color", Color.Error);
        builder.AddComponentParameter(22, "ChildContent", Text(" - "));
        builder.CloseComponent();
    }

    /// <summary>
    /// Shows the account number with DAAccCrdId as a hover title, or a dash when GetFieldValue
    /// returns null.
    /// </summary>
    private static RenderFragment AccountNumberCell(CreditorField field, CreditorsDebtorDto context) => builder =>
    {
        string? value = CreditorExtensions.GetFieldValue(field, context);
        if (value != null)
        {
            builder.OpenComponent<MudText>(10);
            builder.AddComponentParameter(11, "title", context.DAAccCrdId);
            builder.AddComponentParameter(12, "ChildContent", Text(value));
            builder.CloseComponent();
            return;
        }
        BuildDash(builder);
    };

    /// <summary>
    /// Shows the formatted date; null, or a value equal to the single excluded literal, renders a
    /// dash instead.
    /// </summary>
    private static RenderFragment DateCell(CreditorField field, CreditorsDebtorDto context) => builder =>
    {
        string? value = CreditorExtensions.GetFieldValue(field, context);
        if (value != null && value != "30 Dec 1899")
        {
            builder.OpenComponent<MudText>(10);
            builder.AddComponentParameter(11, "ChildContent", Text(value));
            builder.CloseComponent();
            return;
        }
        BuildDash(builder);
    };

    /// <summary>
    /// The text color comes from the InformalCreditor outcome through GetColor, and the text itself
    /// comes from GetFieldValue.
    /// </summary>
    private static RenderFragment MediationStatusCell(CreditorField field, CreditorsDebtorDto context) => builder =>
    {
        string? value = CreditorExtensions.GetFieldValue(field, context);
        if (value != null)
        {
            builder.OpenComponent<MudText>(10);
            builder.AddComponentParameter(11, "Color", PortalModelExtensions.GetColor(((AccountDto)context).InformalCreditor.Outcome));
            builder.AddComponentParameter(12, "ChildContent", Text(value));
            builder.CloseComponent();
            return;
        }
        BuildDash(builder);
    };

    /// <summary>
    /// A settled informal account with OwedAfterDA exactly zero shows "$0.00" in the primary color,
    /// whatever the field value is. If InformalCreditor is null the comparison is false and the
    /// normal value or dash path runs.
    /// </summary>
    private static RenderFragment BalanceCell(CreditorField field, CreditorsDebtorDto context) => builder =>
    {
        AccountDto account = (AccountDto)context;
        if (account.InformalCreditor?.Outcome == Outcome.Settled && account.OwedAfterDA == 0d)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddComponentParameter(1, "Class", "currency");
            builder.AddComponentParameter(2, "Color", Color.Primary);
            builder.AddComponentParameter(3, "ChildContent", Text("$0.00"));
            builder.CloseComponent();
            return;
        }

        string? value = CreditorExtensions.GetFieldValue(field, context);
        if (value != null)
        {
            builder.OpenComponent<MudText>(10);
            builder.AddComponentParameter(11, "Class", "currency");
            builder.AddComponentParameter(12, "ChildContent", Text(value));
            builder.CloseComponent();
            return;
        }
        BuildDash(builder);
    };

    /// <summary>
    /// Generic cell. It gets the currency class when the formatted value contains "$" or equals " -
    /// ". Example: "$12.50" gets the class, while "Active" gets an empty class. A null value
    /// renders the dash.
    /// </summary>
    private static RenderFragment DefaultCell(CreditorField field, CreditorsDebtorDto context) => builder =>
    {
        string? value = CreditorExtensions.GetFieldValue(field, context);
        if (value != null)
        {
            builder.OpenComponent<MudText>(10);
            builder.AddComponentParameter(11, "Class", value.Contains("$") || value == " - " ? "currency" : string.Empty);
            builder.AddComponentParameter(12, "ChildContent", Text(value));
            builder.CloseComponent();
            return;
        }
        BuildDash(builder);
    };
}
