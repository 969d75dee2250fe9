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
}
