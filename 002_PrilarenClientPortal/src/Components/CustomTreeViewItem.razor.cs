using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Enums;
using MudBlazor.Utilities;

namespace Prilaren.Client.Portal.Components;

/// <summary>
/// Written from its callers (no file held it): a row with a text, an end text (usually an amount)
/// and, when it has children, an arrow that opens and closes them.
/// </summary>
public partial class CustomTreeViewItem<T> : MudComponentBase
{
    [CascadingParameter]
    protected CustomTreeView<T>? CustomTreeRoot { get; set; }

    [Parameter] public string? Text { get; set; }

    [Parameter] public string? EndText { get; set; }

    [Parameter] public string? ToolTipText { get; set; }

    /// <summary>
    /// Marks a heading row (a total with its parts below it).
    /// </summary>
    [Parameter] public bool IsHeader { get; set; }

    [Parameter] public bool Expanded { get; set; }

    [Parameter] public EventCallback<bool> ExpandedChanged { get; set; }

    [Parameter] public bool Disabled { get; set; }

    [Parameter] public RenderFragment? ChildContent { get; set; }

    [Parameter] public ComplianceReferenceBoxModel? VerificationTick { get; set; }

    [Parameter] public bool VerificationTickHeader { get; set; }

    [Parameter] public bool VerificationTickEditable { get; set; }

    [Parameter] public ReferenceItem Item { get; set; }

    [Parameter] public ItemReference ItemRef { get; set; }

    [Parameter] public ReferenceName ReferenceName { get; set; }

    private string Classname => new CssBuilder("custom-treeview-item")
        .AddClass("header", IsHeader)
        .AddClass("expanded", Expanded)
        .AddClass("mud-disabled", Disabled)
        .AddClass(Class)
        .Build();

    private async Task OnItemClicked()
    {
        if (Disabled || ChildContent == null || CustomTreeRoot is { ExpandOnClick: false })
            return;

        Expanded = !Expanded;
        await ExpandedChanged.InvokeAsync(Expanded);
    }
}
