/*
 * Lists a creditor's proposals in a server-paged table. Changing the voting filter or the search
 * text stores the new value, then asks the table to reload. The reload calls GetFromServer, which
 * sends the table's page and sort together with the stored filter and search term to the creditor
 * service. It returns the items and total count to the table. The page also holds two notification
 * panels, and opening one closes the other.
 */
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Components.ZALVOROProposal;
using Prilaren.Client.Portal.Components.Table;
using Prilaren.Client.Portal.Extensions;
using MudBlazor;
using ProtoBuf.Grpc;
using System.Diagnostics.CodeAnalysis;

namespace Prilaren.Client.Portal.CreditorPages;

public partial class ZALVOROProposals : ZALVOROProposalBase
{
    /// <summary>
    /// The reload methods use this table without a null check, so they must only run once it is
    /// set.
    /// </summary>
    [AllowNull]
    public CustomTable<ProposalExpandedDto> ProposalsTable;
    public ProposalTableData ProposalsTableData { get; set; } = new();
    List<ZALVOROField> SelectedFields { get; set; } = [ZALVOROField.AccountNo, ZALVOROField.OfferAmount, ZALVOROField.ResponseDeadline, ZALVOROField.NUMBER_OF_DEBTORS, ZALVOROField.VotingButton];
    public NotificationsControllerDto NotificationHub { get; set; } = new();
    ProposalResponseType _selectedStatus;

    public Task OnSelectVotingFilterUpdated(ProposalResponseType status)
    {
        // The status is stored before reloading because GetFromServer reads it when building the
        // request.
        _selectedStatus = status;
        return ProposalsTable.ReloadServerData();
    }

    public Task UpdateNotificationToolbar(bool type)
    {
        // True toggles the filter panel and closes preferences, while false does the reverse, so
        // at most one panel stays open.
        if (type)
        {
            NotificationHub.IsFilterOpen = !NotificationHub.IsFilterOpen;
            NotificationHub.IsPreferencesOpen = false;
        }
        else
        {
            NotificationHub.IsFilterOpen = false;
            NotificationHub.IsPreferencesOpen = !NotificationHub.IsPreferencesOpen;
        }

        return Task.CompletedTask;
    }

    public Task OnSearch(string text)
    {
        SearchTerm = text;
        return ProposalsTable.ReloadServerData();
    }

    public async Task<TableData<ProposalExpandedDto>> GetFromServer(MudBlazor.TableState state)
    {
        IsBusy = true;
        StateHasChanged();
        try
        {
            // An empty sort label sends no sort field; any other label is looked up as a field
            // description.
            ZALVOROField? sortField = string.IsNullOrWhiteSpace(state.SortLabel) ? null : state.SortLabel.GetZALVOROFieldByDescription();

            // SortDirection is true only for descending, so ascending and unsorted both send
            // false.
            ProposalsTableData = await Services.CreditorClient.GetProposals
            (
                new ProposalTableState
                {
                    Page = state.Page,
                    PageSize = state.PageSize,
                    SortField = sortField,
                    SortDirection = state.SortDirection == MudBlazor.SortDirection.Descending,
                    SelectedProposalOutcome = _selectedStatus,
                    SearchTerm = SearchTerm,
                    IsAdmin = false
                },
                new CallContext()
            );

            return new TableData<ProposalExpandedDto>
            {
                Items = ProposalsTableData.Items,
                TotalItems = ProposalsTableData.TotalItems
            };
        }
        catch (Exception ex)
        {
            await Services.App.DisplayMessage(ex);
            // On failure the message is shown and an empty page is returned with TotalItems left
            // at its default.
            return new TableData<ProposalExpandedDto> { Items = Array.Empty<ProposalExpandedDto>() };
        }
        finally
        {
            // The busy flag is cleared and the page rerenders on success and failure alike.
            IsBusy = false;

            StateHasChanged();
        }
    }

    public override Task ReloadProposalsServerData()
    {
        return ProposalsTable.ReloadServerData();
    }
}
