/*
 * Renders one radio option as a focusable label that wraps a hidden radio input and the caller's
 * content, and keeps its checked state in step with a cascaded group. The group arrives as a
 * cascading parameter and is type-checked when assigned. The radio registers with the group on
 * initialization and unregisters on disposal. Clicks and key presses both send selection through
 * the group, and the group calls SetChecked to flip Checked and re-render. After the first render
 * a key interceptor is attached to the label's generated id for Space, Enter, NumpadEnter and
 * Backspace.
 */
using Prilaren.Client.Portal.Components.Base;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Services;
using MudBlazor.Utilities;
using MudBlazor.Utilities.Exceptions;

namespace Prilaren.Client.Portal.Components;

public class CustomRadio<T> : MudComponentBase, IDisposable
{
    /// <summary>
    /// Backing field for the cascaded group. It stays null when the radio is used outside a group,
    /// and every group call below is null-guarded for that case.
    /// </summary>
    private ICustomRadioGroup? _parent;
    
    /// <summary>
    /// Eight characters of a fresh Guid give each instance its own id. The same string is rendered
    /// as the label id and passed to the key interceptor, so the two must stay identical.
    /// </summary>
    private readonly string _elementId = "radio" + Guid.NewGuid().ToString().Substring(0, 8);

    [CascadingParameter]
    public bool RightToLeft { get; set; }

    protected string Classname =>
        new CssBuilder("revive-radio")
            .AddClass("mud-ripple", !DisableRipple)
            .AddClass("active", Checked)
            .AddClass("mud-disabled", Disabled)
            .AddClass(Class)
            .Build();

    /// <summary>
    /// Picks the text colour by state. With UnCheckedColor unset, Color always applies; with it
    /// set, Color applies only while checked and UnCheckedColor only while unchecked. For example,
    /// Color Primary with UnCheckedColor Default and Checked false gives the Default text and hover
    /// classes.
    /// </summary>
    protected string ButtonClassname =>
        new CssBuilder("mud-button-root mud-icon-button")
            .AddClass("mud-ripple mud-ripple-radio", !DisableRipple && !Disabled)
            .AddClass(
                $"mud-{Color.ToDescriptionString()}-text hover:mud-{Color.ToDescriptionString()}-hover",
                UnCheckedColor == null || ((UnCheckedColor.HasValue) && Checked)
            )
            .AddClass($"mud-{UnCheckedColor?.ToDescriptionString()}-text hover:mud-{UnCheckedColor?.ToDescriptionString()}-hover",
                UnCheckedColor.HasValue && !Checked
            )
            .AddClass("mud-radio-dense", Dense)
            .AddClass("mud-disabled", Disabled)
            .AddClass("mud-checked", Checked)
            .Build();

    protected string RadioIconsClassNames =>
        new CssBuilder("mud-radio-icons")
            .AddClass("mud-checked", Checked)
            .Build();

    protected string IconClassName =>
        new CssBuilder("mud-icon-root mud-svg-icon")
            .AddClass($"mud-icon-size-{Size.ToDescriptionString()}")
            .Build();

    protected string CheckedIconClassName =>
        new CssBuilder("mud-icon-root mud-svg-icon mud-radio-icon-checked")
            .AddClass($"mud-icon-size-{Size.ToDescriptionString()}")
            .Build();

    /// <summary>
    /// The setter hands this radio to the group for a generic type check, so a group with a
    /// different T fails as soon as the cascade is assigned.
    /// </summary>
    [CascadingParameter]
    internal ICustomRadioGroup? ICustomRadioGroup
    {
        get => _parent;
        set
        {
            _parent = value;
            _parent?.CheckGenericTypeMatch(this);
        }
    }

    /// <summary>
    /// Direct cast of the cascaded interface. It yields null when no group is cascaded and throws
    /// InvalidCastException when the cascaded object is not a CustomRadioGroup&lt;T&gt;.
    /// </summary>
    internal CustomRadioGroup<T>? CustomRadioGroup => (CustomRadioGroup<T>?)ICustomRadioGroup;

    #region parameters

    // Design
    [Parameter]
    [Category(CategoryTypes.FormComponent.Appearance)]
    public Color Color { get; set; }
    
    [Parameter]
    [Category(CategoryTypes.FormComponent.Appearance)]
    public Color? UnCheckedColor { get; set; }
    
    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public T Option { get; set; }
    
    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public Placement Placement { get; set; } = Placement.Right;

    [Parameter]
    [Category(CategoryTypes.FormComponent.Appearance)]
    public Size Size { get; set; } = Size.Medium;

    [Parameter]
    [Category(CategoryTypes.FormComponent.Appearance)]
    public bool Dense { get; set; }

    // Behavior
    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public EventCallback OnClick { get; set; }

    [Parameter]
    [Category(CategoryTypes.FormComponent.Appearance)]
    public bool DisableRipple { get; set; }

    /// <summary>
    /// Radio disabled if true.
    /// </summary>
    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public bool Disabled { get; set; }

    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Written only through SetChecked. It drives the active and mud-checked classes and the
    /// aria-checked attribute.
    /// </summary>
    internal bool Checked { get; private set; }

    [Inject]
    private IKeyInterceptor KeyInterceptor { get; set; } = null!;

    /// <summary>
    /// Mirrors horizontal placements when RightToLeft is true: Left becomes Right and Right becomes
    /// Left, while any other placement passes through unchanged.
    /// </summary>
    private Placement ConvertPlacement(Placement placement)
    {
        return placement switch
        {
            Placement.Left => RightToLeft ? Placement.Right : Placement.Left,
            Placement.Right => RightToLeft ? Placement.Left : Placement.Right,
            _ => placement
        };
    }

    #endregion

    /// <summary>
    /// Returns early when the state is unchanged, so refreshing a whole group does not re-render
    /// radios whose state stayed the same.
    /// </summary>
    internal void SetChecked(bool value)
    {
        if (Checked == value)
            return;
        Checked = value;
        StateHasChanged();
    }
    
    /// <summary>
    /// Starts the group update without awaiting it, because the keyboard handler that calls this is
    /// synchronous. Nothing happens when no group is cascaded.
    /// </summary>
    public void Select()
    {
        CustomRadioGroup?.SetSelectedRadioFromGroup(this).SafeFireAndForget();
    }

    /// <summary>
    /// Awaits the group selection first, so an OnClick handler sees the group already updated.
    /// OnClick still fires when there is no group.
    /// </summary>
    internal async Task OnClickHandler()
    {
        if (CustomRadioGroup is not null)
        {
            await CustomRadioGroup.SetSelectedRadioFromGroup(this);
        }

        if (OnClick.HasDelegate)
            await OnClick.InvokeAsync(null);
    }

    /// <summary>
    /// Disabled radios ignore keys. Enter, NumpadEnter and Space select this radio, Backspace asks
    /// the group to reset without awaiting it, and every other key does nothing.
    /// </summary>
    protected internal void HandleKeyDown(KeyboardEventArgs obj)
    {
        if (Disabled)
            return;
        
        switch (obj.Key)
        {
            case "Enter": 
            case "NumpadEnter": 
            case " ":
                Select();
                break;
            case "Backspace":
                CustomRadioGroup?.ResetAsync().SafeFireAndForget();
                break;
        }
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        if (CustomRadioGroup is not null)
        {
            await CustomRadioGroup.RegisterRadioAsync(this);
        }
    }

    /// <summary>
    /// Unregistering stops the group from addressing a disposed radio. The interceptor is disposed
    /// only while IsJSRuntimeAvailable reports true.
    /// </summary>
    public void Dispose()
    {
        CustomRadioGroup?.UnregisterRadio(this);
        if (IsJSRuntimeAvailable)
        {
            KeyInterceptor.Dispose();
        }
    }

    /// <summary>
    /// Connecting waits for the first render because the label carrying _elementId must exist in
    /// the DOM first; later renders skip this step. Each listed key sets PreventDown, and Space
    /// also sets PreventUp.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await KeyInterceptor.Connect(_elementId, new KeyInterceptorOptions()
            {
                TargetClass = "mud-button-root",
                Keys =
                {
                    new KeyOptions {Key = " ", PreventDown = "key+none", PreventUp = "key+none"},
                    new KeyOptions {Key = "Enter", PreventDown = "key+none"},
                    new KeyOptions {Key = "NumpadEnter", PreventDown = "key+none"},
                    new KeyOptions {Key = "Backspace", PreventDown = "key+none"},
                }
            });
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    /// <summary>
    /// The label is the focusable element (tabindex 0) and receives keydown, while the inner input
    /// has tabindex -1 and the hidden class, so focus lands once per radio. The sequence numbers
    /// are fixed literals that the renderer uses to diff successive trees.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "label");
        builder.AddAttribute(1, "tabindex", "0");
        builder.AddAttribute(2, "class", Classname);
        builder.AddAttribute(3, "style", Style);
        builder.AddAttribute(4, "id", _elementId);
        builder.AddAttribute(5, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, HandleKeyDown));

        builder.OpenElement(6, "input");
        builder.AddAttribute(7, "tabindex", "-1");
        builder.AddMultipleAttributes(8, UserAttributes);
        // ToString gives "True" or "False", and lowercasing produces the "true" or "false" form
        // that ARIA attributes use.
        builder.AddAttribute(9, "aria-checked", Checked.ToString().ToLower());
        builder.AddAttribute(10, "aria-disabled", Disabled.ToString().ToLower());
        builder.AddAttribute(11, "role", "radio");
        builder.AddAttribute(12, "type", "radio");
        builder.AddAttribute(13, "class", "hidden");
        // Radios in one group share the group's Name. Without a group the name attribute is null.
        builder.AddAttribute(14, "name", CustomRadioGroup?.Name);
        builder.AddAttribute(15, "disabled", Disabled);
        builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickHandler));
        builder.CloseElement();

        builder.OpenElement(17, "span");
        builder.AddAttribute(18, "class", "revive-radio-content");
        builder.AddContent(19, ChildContent);
        builder.CloseElement();

        builder.CloseElement();
    }
}
