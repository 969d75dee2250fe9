/*
 * Extends a generic tree view item with two lists of text, MainContent and SubContent, that a
 * parent component sets as parameters.
 */
using Microsoft.AspNetCore.Components;

namespace Prilaren.Client.Portal.Components.Treeview;

public partial class TableTreeViewItem<T> : CustomTreeViewItem<T>
{
    [Parameter]
    public List<string> MainContent { get; set; }

    [Parameter]
    public List<string> SubContent { get; set; }
}
