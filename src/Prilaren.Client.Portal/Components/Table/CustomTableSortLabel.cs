namespace Prilaren.Client.Portal.Components.Table;

/// <summary>
/// The sort label of a CustomTable's header: MudTableSortLabel (SortBy for a table sorted in the
/// browser, SortLabel for one sorted by its ServerData call).
/// </summary>
public class CustomTableSortLabel<T> : MudTableSortLabel<T>
{
}
