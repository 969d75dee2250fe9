/*
 * Extends a generic tree view item with a list of table header strings that a parent component
 * sets as a parameter.
 */
using MudBlazor;
using Microsoft.AspNetCore.Components;

namespace Prilaren.Client.Portal.Components.Treeview;

public partial class TableTreeViewItemHeader<T> : CustomTreeViewItem<T>
{
    [Parameter]
    public List<string> TableHeaders { get; set; }
}
