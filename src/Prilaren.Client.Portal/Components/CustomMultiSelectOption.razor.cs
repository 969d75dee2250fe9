/*
 * Renders one option of a multi-select group as a label around a hidden checkbox, a square or
 * checked icon, and the child content. Value changes arrive by two routes, the checkbox change
 * event and key presses, and both end in UpdateValue. UpdateValue invokes OnClick first and then
 * stores the value through SetBoolValueAsync of the CustomBooleanInput base. Input is ignored
 * while this option is disabled or read-only, or while the cascaded group is disabled. After the
 * first render, a MudBlazor key interceptor is connected to the label's id; disposal detaches and
 * disposes it.
 */
using MudBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Prilaren.Client.Portal.Components.Input;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor.Services;
using MvvmHelpers;

namespace Prilaren.Client.Portal.Components;

public class CustomMultiSelectOption<T> : CustomBooleanInput<T>
{
    /// <summary>
    /// Substring(0, 8) keeps the first eight hex characters of a new Guid; the label and the key
    /// interceptor both locate the element by this id.
    /// </summary>
    private readonly string _elementId = $"multi-select-option_{Guid.NewGuid().ToString().Substring(0, 8)}";

    protected string Classname =>
        new MudBlazor.Utilities.CssBuilder("custom-select-content mud-ripple")
            .AddClass("active", IsChecked)
            .AddClass("mud-disabled", Disabled)
            .AddClass(Class)
            .Build();

    /// <summary>
    /// Only true counts as checked, so null and false both show the empty square icon.
    /// </summary>
    private bool IsChecked => BoolValue == true;

    private string Icon => !IsChecked ? "far fa-square" : "fas fa-check-square";

    [Inject]
    private IKeyInterceptor KeyInterceptor { get; set; } = default!;
    [Parameter]
    public Size Size { get; set; } = Size.Medium;
    [Parameter]
    public Color Color { get; set; }
    [Parameter]
    public Color? UnCheckedColor { get; set; }
    [Parameter]
    public string? Label { get; set; }
    [Parameter]
    public bool DisableRipple { get; set; }
    [Parameter]
    public bool Dense { get; set; }
    [Parameter]
    public RenderFragment? ChildContent { get; set; }
    [Parameter]
    public bool TriState { get; set; }
    [Parameter]
    public string IndeterminateIcon { get; set; } = "fa-solid fa-square-minus";
    [CascadingParameter]
    public CustomMultiSelectGroup Parent { get; set; } = new();
    [Parameter]
    public EventCallback<bool> OnClick { get; set; }

    protected override Task OnChange(ChangeEventArgs args)
    {
        if (Disabled || ReadOnly || Parent.Disabled)
            return Task.CompletedTask;

        // Touched is set on every accepted change, even one that leaves the value as it was.
        Touched = true;
        // Tri-state cycling applies only when T is bool?: null goes to true, true to false, and
        // false to null, whatever the checkbox reported.
        if (TriState && typeof(T) == typeof(bool?))
        {
            if (_value as bool? == null)
            {
                return UpdateValue(true);
            }

            if (_value as bool? == true)
            {
                return UpdateValue(false);
            }

            return UpdateValue(null);
        }

        // Otherwise the checkbox's reported value is cast to bool? and stored.
        return UpdateValue((bool?)args.Value);
    }

    protected void HandleKeyDown(KeyboardEventArgs obj)
    {
        if (Disabled || ReadOnly || Parent.Disabled)
            return;
        // Space cycles the value: null to true, true to false, and false to null with TriState or
        // back to true without it.
        if (obj.Key == " ")
        {
            // The handler is synchronous, so each update is started with SafeFireAndForget rather
            // than awaited.
            if (BoolValue == null)
                UpdateValue(true).SafeFireAndForget();
            else if (BoolValue == true)
                UpdateValue(false).SafeFireAndForget();
            else if (BoolValue == false)
            {
                if (TriState)
                    UpdateValue(null).SafeFireAndForget();
                else
                    UpdateValue(true).SafeFireAndForget();
            }
        }
        else if (obj.Key == "Delete")
        {
            UpdateValue(false).SafeFireAndForget();
        }
        else if (obj.Key is "Enter" or "NumpadEnter")
        {
            UpdateValue(true).SafeFireAndForget();
        }
        else if (obj.Key == "Backspace")
        {
            // Backspace resets to null only in tri-state mode and otherwise does nothing.
            if (TriState)
                UpdateValue(null).SafeFireAndForget();
        }
    }

    private async Task UpdateValue(bool? value)
    {
        // OnClick is awaited before the new value is stored, so its handler runs while the old
        // value is still in place.
        if (OnClick.HasDelegate)
            await OnClick.InvokeAsync();
        await SetBoolValueAsync(value);
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // Connecting needs the label with _elementId to exist, which is only true after the
            // first render. The listed keys ask the interceptor to suppress the browser default
            // when pressed without modifiers, and for Space on key up too.
            await KeyInterceptor.Connect(_elementId, new KeyInterceptorOptions
            {
                TargetClass = "mud-button-root",
                Keys =
                {
                    new KeyOptions { Key = " ", PreventDown = "key+none", PreventUp = "key+none" },
                    new KeyOptions { Key = "Enter", PreventDown = "key+none" },
                    new KeyOptions { Key = "NumpadEnter", PreventDown = "key+none" },
                    new KeyOptions { Key = "Backspace", PreventDown = "key+none" },
                }
            });
            // Key presses reported by the interceptor go to the same handler the label's onkeydown
            // uses.
            KeyInterceptor.KeyDown += HandleKeyDown;
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // Cleanup happens only when disposing and while the JS runtime is available; the handler
        // is removed before the interceptor is disposed.
        if (disposing && IsJSRuntimeAvailable)
        {
            KeyInterceptor.KeyDown -= HandleKeyDown;
            KeyInterceptor.Dispose();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "label");
        __builder.AddAttribute(1, "id", _elementId);
        __builder.AddAttribute(2, "tabindex", "0");
        __builder.AddAttribute(3, "class", Classname);
        __builder.AddAttribute(4, "style", Style);
        __builder.AddAttribute(5, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, HandleKeyDown));
        __builder.OpenElement(6, "input");
        // The checkbox is hidden and left out of the tab order, while the label takes focus with
        // tabindex 0. Clicking the label toggles the checkbox, which raises onchange.
        __builder.AddAttribute(7, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChange));
        // User attributes come after onchange but before disabled, type, class and tabindex, so
        // those later values take precedence.
        __builder.AddMultipleAttributes(8, UserAttributes);
        // Only this option's own Disabled is rendered; a disabled parent is checked in the
        // handlers instead.
        __builder.AddAttribute(9, "disabled", Disabled);
        __builder.AddAttribute(10, "type", "checkbox");
        __builder.AddAttribute(11, "class", "hidden");
        __builder.AddAttribute(12, "tabindex", "-1");
        __builder.CloseElement();
        __builder.AddMarkupContent(13, "\n    ");
        __builder.OpenElement(14, "i");
        __builder.AddAttribute(15, "class", Icon);
        __builder.CloseElement();
        __builder.AddMarkupContent(16, "\n    ");
        __builder.OpenElement(17, "span");
        // With no ChildContent, the span is still rendered but stays empty.
        if (ChildContent != null)
        {
            __builder.AddContent(18, ChildContent);
        }
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
