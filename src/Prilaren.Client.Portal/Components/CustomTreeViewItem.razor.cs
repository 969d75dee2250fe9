using MudBlazor.Utilities;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Enums;

namespace Prilaren.Client.Portal.Components;

/// <summary>
/// An item of a CustomTreeView (MudTreeViewItem's markup and classes): a label with an end text,
/// an arrow when it has children or is a header, and its children in a collapse. The items under
/// Components/Treeview derive from it with markup of their own (table rows, and the verification
/// ticks of the compliance review).
/// </summary>
public partial class CustomTreeViewItem<T> : MudComponentBase
{
    [CascadingParameter]
    public CustomTreeView<T>? CustomTreeRoot { get; set; }

    [Parameter] public string? Text { get; set; }
    [Parameter] public string? EndText { get; set; }

    /// <summary>Shown one per line in place of EndText when not empty.</summary>
    [Parameter] public List<string> EndTextList { get; set; } = [];

    [Parameter] public string? TextClass { get; set; }
    [Parameter] public string? EndTextClass { get; set; }
    [Parameter] public string? ToolTipText { get; set; }
    [Parameter] public string? StartIcon { get; set; }
    [Parameter] public string? EndIcon { get; set; }

    /// <summary>Raised by a click on StartIcon or EndIcon.</summary>
    [Parameter] public EventCallback<MouseEventArgs> OnIconClick { get; set; }

    /// <summary>A header shows the arrow even with no children.</summary>
    [Parameter] public bool IsHeader { get; set; }

    [Parameter] public bool Disabled { get; set; }
    [Parameter] public bool Expanded { get; set; }
    [Parameter] public EventCallback<bool> ExpandedChanged { get; set; }

    [Parameter] public bool IsChecked { get; set; }
    [Parameter] public string CheckedIcon { get; set; } = Icons.Material.Filled.CheckBox;
    [Parameter] public string UncheckedIcon { get; set; } = Icons.Material.Filled.CheckBoxOutlineBlank;

    /// <summary>Child items, rendered through the root's ItemTemplate.</summary>
    [Parameter] public IReadOnlyCollection<T>? Items { get; set; }

    /// <summary>Child items written inline.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>Replaces the label row.</summary>
    [Parameter] public RenderFragment? Content { get; set; }

    /// <summary>The compliance item whose verification tick the item shows.</summary>
    [Parameter] public IComplianceVerification? VerificationTick { get; set; }

    /// <summary>The compliance items whose ticks one tick stands for.</summary>
    [Parameter] public List<ComplianceItem>? VerificationGrouping { get; set; }

    /// <summary>The tick sums up the ticks of the items under it.</summary>
    [Parameter] public bool VerificationTickHeader { get; set; }

    [Parameter] public bool VerificationTickEditable { get; set; }

    protected bool HasChild => ChildContent != null || Items?.Count > 0;

    protected string Classname => new CssBuilder("mud-treeview-item").AddClass(Class).Build();

    protected string ContentClassname => new CssBuilder("mud-treeview-item-content")
        .AddClass("cursor-pointer", HasChild && (CustomTreeRoot?.ExpandOnClick ?? false))
        .AddClass("mud-treeview-item-disabled", Disabled)
        .Build();

    protected string TextClassname => new CssBuilder("mud-treeview-item-label").AddClass(TextClass).Build();

    protected string EndTextClassname => new CssBuilder("mud-treeview-item-label mud-treeview-item-endtext").AddClass(EndTextClass).Build();

    protected string ArrowClassname => new CssBuilder("mud-treeview-item-arrow fa-solid")
        .AddClass("fa-chevron-down", Expanded)
        .AddClass("fa-chevron-right", !Expanded)
        .Build();

    protected string ChildTreeViewClassname => "mud-treeview-group";

    protected Task OnItemClicked(MouseEventArgs args) =>
        CustomTreeRoot?.ExpandOnClick == true ? ToggleExpanded() : Task.CompletedTask;

    protected Task OnItemDoubleClicked(MouseEventArgs args) =>
        CustomTreeRoot?.ExpandOnDoubleClick == true ? ToggleExpanded() : Task.CompletedTask;

    private Task ToggleExpanded()
    {
        if (!HasChild || Disabled)
        {
            return Task.CompletedTask;
        }
        Expanded = !Expanded;
        return ExpandedChanged.InvokeAsync(Expanded);
    }
}
