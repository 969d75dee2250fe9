/*
 * A generic text field that renders either a plain CustomInput<string> or, when a mask is set, a
 * CustomMask, inside a CustomInputControl that shows the label, helper, counter and error text.
 * Value and text pass through the base debounced input's SetValueAsync and SetTextAsync. The
 * overrides here run them through the mask first, so the displayed text is the mask's Text and the
 * stored value comes from its clean text. Focus, blur, select, reset and clear are forwarded to
 * whichever child was rendered, through references captured during rendering. Those references are
 * only set once that child has rendered. Whether _mask is null picks the branch in every one of
 * these paths.
 */
#nullable enable
using System.Diagnostics.CodeAnalysis;
using Prilaren.Client.Portal.Components.Base;
using Prilaren.Client.Portal.Components.Input;
using Prilaren.Client.Portal.Components.Mask;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;

namespace Prilaren.Client.Portal.Components;

public class CustomTextField<T> : CustomDebouncedInput<T>
{
    /// <summary>
    /// The rendered CustomMask, captured at sequence 95, so it stays null until the masked branch
    /// has rendered at least once.
    /// </summary>
    private CustomMask? _maskReference;
    /// <summary>
    /// Backing value of the Mask parameter; a non-null value switches every forwarding method and
    /// BuildInput to the masked branch.
    /// </summary>
    private IMask? _mask;

    /// <summary>
    /// Always starts from the container class, adds the disabled and error classes only when those
    /// flags are set, then appends the caller's Class.
    /// </summary>
    protected string Classname =>
        new CssBuilder("revive-input-control-container")
            .AddClass("revive-disabled", Disabled)
            .AddClass("revive-input-error", Error)
            .AddClass(Class)
            .Build();

    /// <summary>
    /// Captured at sequence 66 when the unmasked branch renders; before that it holds no instance
    /// despite the non-nullable type.
    /// </summary>
    public CustomInput<string> InputReference { get; private set; } = default!;

    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public InputType InputType { get; set; } = InputType.Text;

    internal InputType GetInputType() => InputType;

    /// <summary>
    /// Null Counter gives an empty string, zero gives only the length, anything else gives "length
    /// / Counter"; e.g. Text "abc" with Counter 10 gives "3 / 10", and null Text with Counter 0
    /// gives "0".
    /// </summary>
    private string GetCounterText() =>
        Counter is not null ?
            Counter == 0 ?
                (string.IsNullOrEmpty(Text) ? "0" : $"{Text.Length}") :
                $"{(string.IsNullOrEmpty(Text) ? "0" : $"{Text.Length}")} / {Counter}" :
            string.Empty;

    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public bool Clearable { get; set; }

    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public bool SpellCheck { get; set; }

    [Parameter]
    public EventCallback<MouseEventArgs> OnClearButtonClick { get; set; }

    /// <summary>
    /// The null-forgiving operator relies on the masked branch having rendered, since
    /// _maskReference is only assigned by its reference capture.
    /// </summary>
    public override ValueTask FocusAsync() =>
        _mask is null ?
            InputReference.FocusAsync() :
            _maskReference!.FocusAsync();

    public override ValueTask BlurAsync() =>
        _mask is null ?
            InputReference.BlurAsync() :
            _maskReference!.BlurAsync();

    public override ValueTask SelectAsync() =>
        _mask is null ?
            InputReference.SelectAsync() :
            _maskReference!.SelectAsync();

    public override ValueTask SelectRangeAsync(int pos1, int pos2) =>
        _mask is null ?
            InputReference.SelectRangeAsync(pos1, pos2) :
            _maskReference!.SelectRangeAsync(pos1, pos2);

    /// <summary>
    /// The rendered child is reset before the base reset runs, so the input's own text is cleared
    /// as well as this component's state.
    /// </summary>
    protected override async Task ResetValueAsync()
    {
        if (_mask is null)
        {
            await InputReference.ResetAsync();
        }
        else
        {
            await _maskReference!.ResetAsync();
        }

        await base.ResetValueAsync();
    }

    /// <summary>
    /// Without a mask the inner input's text is set to null; with a mask the mask's own Clear is
    /// used instead.
    /// </summary>
    public Task Clear() => _mask is null ?
        InputReference.SetText(null) :
        _maskReference!.Clear();

    public async Task SetText(string text)
    {
        if (_mask is null)
        {
            // InputReference is checked here because this can be called before the first render,
            // in which case the call does nothing.
            if (InputReference != null)
            {
                await InputReference.SetText(text);
            }

            return;
        }

        // The mask is emptied first, then the whole text is handed to OnPaste, so the new text is
        // not combined with what the mask already held.
        await _maskReference!.Clear();
        _maskReference.OnPaste(text);
    }

    [Parameter]
    [Category(CategoryTypes.FormComponent.Data)]
    public IMask? Mask
    {
        // Prefers the Mask held by the rendered CustomMask and falls back to the stored parameter
        // value when nothing has rendered yet.
        get => _maskReference?.Mask ?? _mask;
        set => _mask = value;
    }

    /// <summary>
    /// With a mask, the value is converted to a string, applied to the mask, read back as the
    /// mask's clean text and converted again before being stored. The force argument is not
    /// forwarded; the base call always receives false.
    /// </summary>
    protected override async Task SetValueAsync(T value, bool updateText = true, bool force = false)
    {
        if (_mask is not null)
        {
            var stringValue = Converter.Set(value);
            _mask.SetText(stringValue);
            stringValue = Mask!.GetCleanText();
            value = Converter.Get(stringValue);
        }

        await base.SetValueAsync(value, updateText, false);
    }

    protected override async Task SetTextAsync(string? text, bool updateValue = true)
    {
        if (_mask is not null)
        {
            // The mask formats the incoming text, and its resulting Text replaces the raw input
            // before the base stores it and, if requested, updates the value.
            _mask!.SetText(text!);
            text = _mask.Text;
        }

        await base.SetTextAsync(text, updateValue);
    }

    /// <summary>
    /// ValueChanged handler for the masked child; it goes through SetTextAsync so that mask
    /// formatting and the value update both happen.
    /// </summary>
    private async Task OnMaskedValueChanged(string s)
    {
        await SetTextAsync(s, updateValue: true);
    }

    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public bool AutoGrow { get; set; } = false;

    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public int MaxLines { get; set; }

    /// <summary>
    /// The outer level cascades SubscribeToParentForm as true around the input control. IsFixed
    /// means the value is read once and not tracked for changes.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<bool>>(0);
        builder.AddComponentParameter(1, "Name", "SubscribeToParentForm");
        builder.AddComponentParameter(2, "Value", true);
        builder.AddComponentParameter(3, "IsFixed", true);
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)BuildInputControl);
        builder.CloseComponent();
    }

    /// <summary>
    /// Sequence numbers continue from the outer fragment and stay fixed literals, so the renderer
    /// can match frames between renders. Error receives HasErrors rather than the Error parameter
    /// alone.
    /// </summary>
    private void BuildInputControl(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CustomInputControl>(5);
        builder.AddComponentParameter(6, "Label", Label);
        builder.AddComponentParameter(7, "Variant", Variant);
        builder.AddComponentParameter(8, "HelperText", HelperText);
        builder.AddComponentParameter(9, "HelperTextOnFocus", HelperTextOnFocus);
        builder.AddComponentParameter(10, "CounterText", GetCounterText());
        builder.AddComponentParameter(11, "FullWidth", FullWidth);
        builder.AddComponentParameter(12, "Text", Text);
        builder.AddComponentParameter(13, "Class", Classname);
        builder.AddComponentParameter(14, "Error", HasErrors);
        builder.AddComponentParameter(15, "ErrorText", GetErrorText());
        builder.AddComponentParameter(16, "ErrorId", ErrorId);
        builder.AddComponentParameter(17, "Disabled", GetDisabledState());
        builder.AddComponentParameter(18, "Margin", Margin);
        builder.AddComponentParameter(19, "Required", Required);
        builder.AddComponentParameter(20, "ForId", FieldId);
        // The input itself is supplied as a render fragment, so the control decides where it is
        // placed.
        builder.AddAttribute(21, "InputContent", (RenderFragment)BuildInputContent);
        builder.CloseComponent();
    }

    private void BuildInputContent(RenderTreeBuilder builder)
    {
        // The same named cascade is overridden with false around the actual input, so components
        // below it see a different value from the control above.
        builder.OpenComponent<CascadingValue<bool>>(22);
        builder.AddComponentParameter(23, "Name", "SubscribeToParentForm");
        builder.AddComponentParameter(24, "Value", false);
        builder.AddComponentParameter(25, "IsFixed", true);
        builder.AddComponentParameter(26, "ChildContent", (RenderFragment)BuildInput);
        builder.CloseComponent();
    }

    private void BuildInput(RenderTreeBuilder builder)
    {
        // The two branches use separate sequence ranges, 27 to 66 and 67 to 95, so switching
        // between them replaces the component instead of reusing its frames.
        if (_mask is null)
        {
            builder.OpenComponent<CustomInput<string>>(27);
            builder.AddMultipleAttributes(28, UserAttributes);
            builder.AddComponentParameter(29, "InputType", InputType);
            builder.AddComponentParameter(30, "InputMode", InputMode);
            builder.AddComponentParameter(31, "Lines", Lines);
            builder.AddComponentParameter(32, "MaxLines", MaxLines);
            builder.AddComponentParameter(33, "AutoGrow", AutoGrow);
            builder.AddComponentParameter(34, "Style", Style);
            builder.AddComponentParameter(35, "Variant", Variant);
            builder.AddComponentParameter(36, "TextUpdateSuppression", TextUpdateSuppression);
            builder.AddComponentParameter(37, "Value", Text);
            // Text typed into the inner input comes back through this component's SetTextAsync
            // with updateValue true, so the bound value follows the text.
            builder.AddComponentParameter(38, "ValueChanged", EventCallback.Factory.Create<string>(this, s => SetTextAsync(s, true)));
            builder.AddComponentParameter(39, "Placeholder", Placeholder);
            builder.AddComponentParameter(40, "Disabled", GetDisabledState());
            builder.AddComponentParameter(41, "Underline", Underline);
            builder.AddComponentParameter(42, "ReadOnly", GetReadOnlyState());
            builder.AddComponentParameter(43, "MaxLength", MaxLength);
            builder.AddComponentParameter(44, "Adornment", Adornment);
            builder.AddComponentParameter(45, "AdornmentText", AdornmentText);
            builder.AddComponentParameter(46, "AdornmentIcon", AdornmentIcon);
            builder.AddComponentParameter(47, "AdornmentColor", AdornmentColor);
            builder.AddComponentParameter(48, "AdornmentAriaLabel", AdornmentAriaLabel);
            builder.AddComponentParameter(49, "IconSize", IconSize);
            builder.AddComponentParameter(50, "OnAdornmentClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnAdornmentClick));
            builder.AddComponentParameter(51, "Error", Error);
            builder.AddComponentParameter(52, "ErrorId", ErrorId);
            builder.AddComponentParameter(53, "Immediate", Immediate);
            builder.AddComponentParameter(54, "Margin", Margin);
            builder.AddComponentParameter(55, "OnBlur", EventCallback.Factory.Create<FocusEventArgs>(this, OnBlurredAsync));
            builder.AddComponentParameter(56, "OnKeyDown", EventCallback.Factory.Create<KeyboardEventArgs>(this, InvokeKeyDownAsync));
            builder.AddComponentParameter(57, "OnInternalInputChanged", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChange));
            builder.AddComponentParameter(58, "OnKeyUp", EventCallback.Factory.Create<KeyboardEventArgs>(this, InvokeKeyUpAsync));
            builder.AddComponentParameter(59, "KeyDownPreventDefault", KeyDownPreventDefault);
            builder.AddComponentParameter(60, "KeyUpPreventDefault", KeyUpPreventDefault);
            // Spin buttons are always hidden, whatever the InputType.
            builder.AddComponentParameter(61, "HideSpinButtons", true);
            builder.AddComponentParameter(62, "Clearable", Clearable);
            builder.AddComponentParameter(63, "OnClearButtonClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClearButtonClick));
            builder.AddComponentParameter(64, "Pattern", Pattern);
            // The spellcheck attribute is sent as the string "true" or "false", not as a boolean.
            builder.AddComponentParameter(65, "spellcheck", SpellCheck ? "true" : "false");
            builder.AddComponentReferenceCapture(66, reference => InputReference = (CustomInput<string>)reference);
            builder.CloseComponent();
            return;
        }

        // The masked branch passes fewer parameters than the plain one: no MaxLines, AutoGrow, key
        // events, OnInternalInputChanged, Pattern, spellcheck, ErrorId or AdornmentAriaLabel.
        builder.OpenComponent<CustomMask>(67);
        builder.AddMultipleAttributes(68, UserAttributes);
        builder.AddComponentParameter(69, "Mask", _mask);
        builder.AddComponentParameter(70, "InputType", InputType);
        builder.AddComponentParameter(71, "InputMode", InputMode);
        builder.AddComponentParameter(72, "Lines", Lines);
        builder.AddComponentParameter(73, "Style", Style);
        builder.AddComponentParameter(74, "Variant", Variant);
        builder.AddComponentParameter(75, "TextUpdateSuppression", TextUpdateSuppression);
        builder.AddComponentParameter(76, "Value", Text);
        builder.AddComponentParameter(77, "ValueChanged", EventCallback.Factory.Create<string>(this, OnMaskedValueChanged));
        builder.AddComponentParameter(78, "Placeholder", Placeholder);
        builder.AddComponentParameter(79, "Disabled", GetDisabledState());
        builder.AddComponentParameter(80, "Underline", Underline);
        builder.AddComponentParameter(81, "ReadOnly", GetReadOnlyState());
        builder.AddComponentParameter(82, "MaxLength", MaxLength);
        builder.AddComponentParameter(83, "Adornment", Adornment);
        builder.AddComponentParameter(84, "AdornmentText", AdornmentText);
        builder.AddComponentParameter(85, "AdornmentIcon", AdornmentIcon);
        builder.AddComponentParameter(86, "AdornmentColor", AdornmentColor);
        builder.AddComponentParameter(87, "IconSize", IconSize);
        builder.AddComponentParameter(88, "OnAdornmentClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnAdornmentClick));
        builder.AddComponentParameter(89, "Error", Error);
        builder.AddComponentParameter(90, "Immediate", Immediate);
        builder.AddComponentParameter(91, "Margin", Margin);
        builder.AddComponentParameter(92, "OnBlur", EventCallback.Factory.Create<FocusEventArgs>(this, OnBlurredAsync));
        builder.AddComponentParameter(93, "Clearable", Clearable);
        builder.AddComponentParameter(94, "OnClearButtonClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClearButtonClick));
        builder.AddComponentReferenceCapture(95, reference => _maskReference = (CustomMask)reference);
        builder.CloseComponent();
    }
}
