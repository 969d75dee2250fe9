using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;

namespace Prilaren.Client.Portal.Components.Header;

/// <summary>
/// One tab of a TabBar&lt;T&gt;. It registers with the cascaded bar on init and unregisters on
/// dispose; its checked state is set only by the bar.
/// </summary>
public class TabBarItem<T> : MudComponentBase, IDisposable
{
    /// <summary>
    /// Unique per instance; the bar hands it to the slider script.
    /// </summary>
    private readonly string _elementId = "tab" + Guid.NewGuid().ToString()[..8];
    private ITabBar? _parent;

    /// <summary>
    /// Every assignment checks the bar's type argument, so an item in a bar of another T throws.
    /// </summary>
    [CascadingParameter]
    internal ITabBar? Parent
    {
        get => _parent;
        set
        {
            _parent = value;
            _parent?.CheckGenericTypeMatch(this);
        }
    }

    internal TabBar<T>? TabBar => (TabBar<T>?)Parent;

    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public T Option { get; set; } = default!;

    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public bool Disabled { get; set; }

    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public RenderFragment? ChildContent { get; set; }

    internal bool Checked { get; private set; }

    private bool IsDisabled => Disabled || (TabBar?.GetDisabledState() ?? false);

    protected string Classname =>
        new CssBuilder("tab-bar-item")
            .AddClass("mud-ripple", !IsDisabled)
            .AddClass("disabled", IsDisabled)
            .AddClass("active", Checked)
            .AddClass(Class)
            .Build();

    internal string GetElementId() => _elementId;

    internal void SetChecked(bool value)
    {
        if (Checked == value)
            return;
        Checked = value;
        StateHasChanged();
    }

    /// <summary>
    /// Disabled and read-only bars ignore clicks; otherwise the bar selects this tab (or runs its
    /// CustomTabNavigation).
    /// </summary>
    private Task OnClickAsync() =>
        IsDisabled || TabBar is null || TabBar.GetReadOnlyState()
            ? Task.CompletedTask
            : TabBar.SetSelectedRadioAsync(this);

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        if (TabBar is not null)
            await TabBar.RegisterRadioAsync(this);
    }

    public void Dispose() => TabBar?.UnregisterRadio(this);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "label");
        builder.AddAttribute(1, "tabindex", "0");
        builder.AddAttribute(2, "class", Classname);
        builder.AddAttribute(3, "style", Style);
        builder.AddAttribute(4, "id", _elementId);

        builder.OpenElement(5, "input");
        builder.AddAttribute(6, "tabindex", "-1");
        builder.AddMultipleAttributes(7, UserAttributes);
        builder.AddAttribute(8, "aria-checked", Checked.ToString().ToLower());
        builder.AddAttribute(9, "aria-disabled", IsDisabled.ToString().ToLower());
        builder.AddAttribute(10, "role", "radio");
        builder.AddAttribute(11, "type", "radio");
        builder.AddAttribute(12, "class", "hidden");
        builder.AddAttribute(13, "name", TabBar?.Name);
        builder.AddAttribute(14, "disabled", IsDisabled);
        builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickAsync));
        builder.CloseElement();

        builder.AddContent(16, ChildContent);
        builder.AddMarkupContent(17, "<span class=\"tab-bar-item-underline\"></span>");
        builder.CloseElement();
    }
}
