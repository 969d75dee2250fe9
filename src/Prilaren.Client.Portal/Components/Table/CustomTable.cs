namespace Prilaren.Client.Portal.Components.Table;

/// <summary>
/// MudTable with the paging members CustomTablePager drives (CustomTableBase). Everything else,
/// Items, Filter, ServerData, ReloadServerData, the row templates and the pager slot, is MudTable's.
/// </summary>
public class CustomTable<T> : MudTable<T>, CustomTableBase
{
    /// <summary>
    /// The page size the table holds. CustomTablePager reads it after MudTablePager's own start-up
    /// has set the table's page size, so it is always the size in use by then.
    /// </summary>
    int? CustomTableBase._rowsPerPage => RowsPerPage;

    /// <summary>The page size, as AdminLoa names it (PageSize) and the creditor proposals (Pagination).</summary>
    [Parameter]
    public int PageSize { get => RowsPerPage; set => RowsPerPage = value; }

    [Parameter]
    public int Pagination { get => RowsPerPage; set => RowsPerPage = value; }

    /// <summary>The loading state, as AdminLoa names it (IsBusy), the payments dialog (LoadingIndicator)
    /// and the creditor proposals (LoadingPresentation, after their Loading="true").</summary>
    [Parameter]
    public bool IsBusy { get => Loading; set => Loading = value; }

    [Parameter]
    public bool LoadingIndicator { get => Loading; set => Loading = value; }

    [Parameter]
    public bool LoadingPresentation { get => Loading; set => Loading = value; }

    /// <summary>Shows every row with no pager, as the proposals and payments dialogs ask.</summary>
    [Parameter]
    public bool HidePagination { get; set; }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        if (HidePagination)
            PagerContent = null;
    }
}
