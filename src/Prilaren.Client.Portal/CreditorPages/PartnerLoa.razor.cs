/*
 * Shows letters of authority for partner accounts in a table whose pages are fetched from the
 * server. The table calls GetLoasFromServer for every load, and the search and status handlers
 * save their input in fields before calling ReloadServerData, so the next request carries them.
 * Each successful response replaces LoaTableData, whose per-status totals feed the filter option
 * labels.
 */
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
using Prilaren.Client.Portal.Services;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Diagnostics.CodeAnalysis;

namespace Prilaren.Client.Portal.CreditorPages;

[Layout(typeof(PartnerLayout))]
[Route("/accounts/letters-of-authority")]
[Authorize(Roles = "creditor,dwa")]
public partial class PartnerLoa : LoaBase
{
    [Inject]
    private AllServices services { get; set; } = null!;

    private List<LoaDto> Loas { get; set; } = null!;
    private LoaTableData LoaTableData { get; set; } = null!;

    [AllowNull]
    private CustomTable<LoaDto> LoaTable;

    private List<LoaStatus>? SelectedStatusLstIds;

    private void OnSearch(string text)
    {
        SearchTerm = text;
        LoaTable.ReloadServerData();
    }

    private string GetStatusLstIdOption(LoaStatus status)
    {
        // Builds a filter label such as "Pending (3)" from the status description and its count in
        // the latest response.
        return $"{status.GetLoaStatusDescription()} ({GetLoaStatusCount(status)})";
    }

    private int GetLoaStatusCount(LoaStatus status)
    {
        // Groups are keyed by the integer value of the status, so the enum is cast before
        // comparing; a status with no group counts as 0.
        var data = LoaTableData.TotalByOutcomeGrouping.FirstOrDefault(x => x.Key == (int)status);
        return data is null ? 0 : data.Count;
    }

    private void SelectStatus(IEnumerable<LoaStatus> statuses)
    {
        SelectedStatusLstIds = statuses.ToList();
        LoaTable.ReloadServerData();
    }

    private static readonly HashSet<LoaStatus> LoaStatuses = new()
    {
        LoaStatus.Confirmed,
        LoaStatus.Rejected,
        LoaStatus.Pending,
        LoaStatus.Finalised
    };

    private async Task<TableData<LoaDto>> GetLoasFromServer(TableState state)
    {
        IsBusy = true;
        StateHasChanged();

        try
        {
            // A blank sort label sends a null sort field and leaves ordering to the server.
            var sortFilter = !string.IsNullOrWhiteSpace(state.SortLabel)
                ? state.SortLabel.GetLoaFieldByDescription()
                : (LoaField?)null;

            // The page size sent is always 25, whatever the table state holds.
            var loaData = await services.LettersOfAuthorityClient.GetPartnerLettersOfAuthority(new GetLoasRequest
            {
                Page = state.Page,
                PageSize = 25,
                SortLabel = sortFilter,
                SortAscending = state.SortDirection == SortDirection.Ascending,
                SearchTerm = SearchTerm,
                FilterStatuses = SelectedStatusLstIds
            });

            LoaTableData = loaData;

            return new TableData<LoaDto>()
            {
                Items = LoaTableData.Items,
                TotalItems = LoaTableData.TotalItems
            };
        }
        catch (Exception ex)
        {
            // On failure the message is shown and an empty page is returned, while LoaTableData
            // keeps the previous response's counts.
            await services.App.DisplayMessage(ex);
            return new TableData<LoaDto>()
            {
                Items = Array.Empty<LoaDto>()
            };
        }
        finally
        {
            // Runs on success and failure alike, so the busy flag is always cleared.
            IsBusy = false;
            StateHasChanged();
        }
    }
}
