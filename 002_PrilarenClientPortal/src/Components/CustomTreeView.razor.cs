using MudBlazor.Utilities;

namespace Prilaren.Client.Portal.Components;

/// <summary>
/// Written from its callers (no file held it): the root of a tree of CustomTreeViewItem rows.
/// </summary>
public partial class CustomTreeView<T> : MudComponentBase
{
    /// <summary>
    /// When set, clicking anywhere on a row that has children opens or closes it.
    /// </summary>
    [Parameter]
    public bool ExpandOnClick { get; set; }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    private string Classname => new CssBuilder("custom-treeview").AddClass(Class).Build();
}
