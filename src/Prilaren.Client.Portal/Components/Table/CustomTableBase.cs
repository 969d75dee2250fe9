namespace Prilaren.Client.Portal.Components.Table;

/// <summary>
/// What CustomTablePager reads and drives on the table whose context it is given: the paging
/// members of MudTableBase, which CustomTable&lt;T&gt; has through MudTable&lt;T&gt;.
/// </summary>
public interface CustomTableBase
{
    int? _rowsPerPage { get; }
    int CurrentPage { get; }
    int RowsPerPage { get; }
    int GetFilteredItemsCount();
    void SetRowsPerPage(int size);
    void NavigateTo(MudBlazor.Page page);
}
