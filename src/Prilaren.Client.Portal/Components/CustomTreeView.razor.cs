using MudBlazor.Utilities;

namespace Prilaren.Client.Portal.Components;

/// <summary>
/// A tree of CustomTreeViewItems (MudTreeView's list markup and classes). A nested tree, as an item
/// renders for its children, takes the outermost tree as its root, so the settings below are read
/// from the root only.
/// </summary>
public partial class CustomTreeView<T> : MudComponentBase
{
    [CascadingParameter]
    public CustomTreeView<T>? CustomTreeRoot { get; set; }

    /// <summary>Rendered through ItemTemplate, before ChildContent.</summary>
    [Parameter]
    public IReadOnlyCollection<T>? Items { get; set; }

    [Parameter]
    public RenderFragment<T>? ItemTemplate { get; set; }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>Items show a check box.</summary>
    [Parameter]
    public bool MultiSelection { get; set; }

    /// <summary>A click on an item with children opens or closes it.</summary>
    [Parameter]
    public bool ExpandOnClick { get; set; }

    /// <summary>A double click on an item with children opens or closes it.</summary>
    [Parameter]
    public bool ExpandOnDoubleClick { get; set; }

    protected string Classname => new CssBuilder("mud-treeview").AddClass(Class).Build();
}
