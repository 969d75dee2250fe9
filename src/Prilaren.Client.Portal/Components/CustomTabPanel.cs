/*
 * Renders one selectable tab for a CustomTabContainer<T> and reports clicks to it. The panel
 * receives its container as a cascading value, checks that the generic types match, registers
 * itself during initialization and unregisters when disposed. The container decides which panel is
 * active and sets Checked through SetChecked. The panel then renders the active class and the
 * matching aria-checked state.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;

namespace Prilaren.Client.Portal.Components;

public class CustomTabPanel<T> : MudComponentBase, IDisposable
{
    /// <summary>
    /// Unique per instance; used as the id of the hidden radio input.
    /// </summary>
    private readonly string _elementId = "tabPanel" + Guid.NewGuid().ToString()[..8];
    private ICustomTabContainer _parent;
    
    [CascadingParameter]
    internal ICustomTabContainer IReviveTabContainer
    {
        get => _parent;
        // Runs whenever the cascade supplies a container; a container of a different T throws
        // here, before the panel registers.
        set
        {
            _parent = value;
            _parent?.CheckGenericTypeMatch(this);
        }
    }

    /// <summary>
    /// Null when no container is cascaded; a non-null parent of another type makes the cast throw.
    /// </summary>
    internal CustomTabContainer<T> CustomTabContainer => (CustomTabContainer<T>)IReviveTabContainer;
    
    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public T Option { get; set; }

    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public string Text { get; set; }

    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public string Icon { get; set; }

    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public bool Disabled { get; set; }

    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public object BadgeData { get; set; }
    
    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public bool BadgeDot { get; set; }

    [Parameter]
    [Category(CategoryTypes.FormComponent.Appearance)]
    public Color BadgeColor { get; set; } = Color.Primary;
    
    [Parameter]
    public EventCallback<MouseEventArgs> OnClick { get; set; }
    
    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public RenderFragment ToolTipContent { get; set; }

    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public RenderFragment ChildContent { get; set; }

    internal bool Checked { get; private set; }

    /// <summary>
    /// Re-renders only when the flag actually changes, so the container can set every panel on each
    /// switch without re-rendering all of them.
    /// </summary>
    internal void SetChecked(bool value)
    {
        if (Checked != value)
        {
            Checked = value;
            StateHasChanged();
        }
    }

    /// <summary>
    /// True when Disabled is set or the container's Filter returns true for this Option. A filtered
    /// tab renders as disabled and ignores clicks, but its input's aria-disabled and disabled
    /// attributes follow Disabled only.
    /// </summary>
    private bool IsDisabled
    {
        get
        {
            if (Disabled) return true;
            if (CustomTabContainer.Filter == null) return false;
            return CustomTabContainer.Filter(Option);
        }
    }

    /// <summary>
    /// Goes through the container overload that marks the form Touched. The task is not awaited,
    /// and without a container nothing happens.
    /// </summary>
    public void Select()
    {
        CustomTabContainer?.SetActiveTabAsync(this).SafeFireAndForget();
    }

    /// <summary>
    /// A disabled or filtered tab ignores the click; otherwise the tab is selected before OnClick runs.
    /// </summary>
    private Task OnClickAsync(MouseEventArgs args)
    {
        if (IsDisabled) return Task.CompletedTask;
        Select();
        return OnClick.InvokeAsync(args);
    }

    /// <summary>
    /// Ripple appears only on enabled tabs; the container's TabPanelClass comes before the panel's
    /// own Class.
    /// </summary>
    private string TabClass =>
        new CssBuilder("revive-tab")
            .AddClass("mud-ripple", !IsDisabled)
            .AddClass("disabled", IsDisabled)
            .AddClass("active", Checked)
            .AddClass(CustomTabContainer?.TabPanelClass ?? "")
            .AddClass(Class)
            .Build();

    /// <summary>
    /// Registering after base initialization can make this panel active at once, when its Option
    /// equals the container's current value and no panel is active yet.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        if (CustomTabContainer != null)
        {
            await CustomTabContainer.RegisterTabPanelAsync(this);
        }
    }

    /// <summary>
    /// If this panel was active, the container is left with no active panel but keeps its value.
    /// </summary>
    public void Dispose() => CustomTabContainer?.UnregisterTabPanel(this);

    protected override Task OnAfterRenderAsync(bool firstRender)
    {
        return base.OnAfterRenderAsync(firstRender);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // tabindex 0 puts the tab in the keyboard focus order.
        builder.AddAttribute(1, "tabindex", "0");
        builder.AddAttribute(2, "class", TabClass);
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickAsync));
        // Extra right padding leaves room for a badge with content; a dot badge alone adds none.
        builder.AddAttribute(4, "style", Style + (BadgeData != null ? " padding-right: 25px;" : ""));

        builder.OpenElement(5, "input");
        // User attributes land on the hidden input rather than the outer div, and the attributes
        // added after them override matching names.
        builder.AddMultipleAttributes(6, UserAttributes);
        // Lowercased so the attribute reads true or false, as ARIA expects.
        builder.AddAttribute(7, "aria-checked", Checked.ToString().ToLower());
        builder.AddAttribute(8, "aria-disabled", Disabled.ToString().ToLower());
        builder.AddAttribute(9, "role", "radio");
        builder.AddAttribute(10, "class", "hidden");
        builder.AddAttribute(11, "id", _elementId);
        // The shared container Name groups all panels' inputs as one radio set.
        builder.AddAttribute(12, "name", CustomTabContainer?.Name);
        builder.AddAttribute(13, "disabled", Disabled);
        builder.CloseElement();

        // ChildContent replaces the icon and the text entirely.
        if (ChildContent != null)
        {
            builder.AddContent(14, ChildContent);
        }
        else
        {
            if (!string.IsNullOrEmpty(Icon))
            {
                builder.OpenElement(15, "i");
                builder.AddAttribute(16, "class", Icon);
                builder.CloseElement();
            }
            if (!string.IsNullOrEmpty(Text))
            {
                builder.OpenElement(17, "span");
                builder.AddContent(18, Text);
                builder.CloseElement();
            }
        }

        // A badge is shown for content, for a dot, or for both.
        if (BadgeData != null || BadgeDot)
        {
            builder.OpenComponent<MudBadge>(19);
            builder.AddComponentParameter(20, "Dot", BadgeDot);
            builder.AddComponentParameter(21, "Content", BadgeData);
            builder.AddComponentParameter(22, "Color", BadgeColor);
            builder.AddComponentParameter(23, "Class", "mud-tab-badge");
            builder.CloseComponent();
        }

        // The underline element is the last child of every tab.
        builder.AddMarkupContent(24, "<div class=\"revive-tab-underline\"></div>");
        builder.CloseElement();
    }
}
