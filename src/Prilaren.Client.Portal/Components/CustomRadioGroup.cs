using Prilaren.Client.Portal.Components.Base;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using MudBlazor.Utilities;
using MudBlazor.Utilities.Exceptions;

namespace Prilaren.Client.Portal.Components;

/// <summary>
/// Radio group whose value is the Option of the checked CustomRadio. It cascades itself as an
/// ICustomRadioGroup, keeps at most one registered radio checked, and validates against For.
/// </summary>
public class CustomRadioGroup<T> : CustomFormComponent<T, T>, ICustomRadioGroup
{
    private CustomRadio<T>? _selectedRadio;
    private readonly HashSet<CustomRadio<T>> _radios = [];

    public CustomRadioGroup() : base(new MudBlazor.Converter<T, T>())
    {
    }

    private string Classname =>
        new CssBuilder("revive-radio-group")
            .AddClass("disabled", Disabled)
            .AddClass(Class)
            .Build();

    /// <summary>
    /// Written as the name of every radio's hidden input, which groups them into one native set.
    /// </summary>
    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public string Name { get; set; } = Guid.NewGuid().ToString();

    /// <summary>
    /// A disabled group ignores selection by click or keyboard.
    /// </summary>
    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public bool Disabled { get; set; }

    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Setting it from outside checks the matching radio without raising SelectedOptionChanged.
    /// </summary>
    [Parameter]
    [Category(CategoryTypes.FormComponent.Data)]
    public T SelectedOption
    {
        get => _value;
        set
        {
            if (OptionEquals(_value, value))
                return;
            _value = value;
            CheckRadio(_radios.FirstOrDefault(r => OptionEquals(r.Option, value)));
        }
    }

    /// <summary>
    /// Fires when a radio is picked; bind with @bind-SelectedOption.
    /// </summary>
    [Parameter]
    public EventCallback<T> SelectedOptionChanged { get; set; }

    public void CheckGenericTypeMatch(object selectItem)
    {
        var itemType = selectItem.GetType().GenericTypeArguments[0];
        if (itemType != typeof(T))
            throw new GenericTypeMismatchException(nameof(CustomRadioGroup<T>), nameof(CustomRadio<T>), typeof(T), itemType);
    }

    /// <summary>
    /// A radio picked by the user: checks it, raises SelectedOptionChanged, then validates and
    /// tells the edit context. Picking the current option again does nothing.
    /// </summary>
    internal async Task SetSelectedRadioFromGroup(CustomRadio<T> radio)
    {
        if (Disabled || OptionEquals(_value, radio.Option))
            return;

        Touched = true;
        _value = radio.Option;
        CheckRadio(radio);
        NotifyUpdate();
        await SelectedOptionChanged.InvokeAsync(_value);
        await BeginValidateAsync();
        FieldChanged(_value);
    }

    internal Task RegisterRadioAsync(CustomRadio<T> radio)
    {
        _radios.Add(radio);
        // Only the first registered radio matching the current value becomes checked.
        if (_selectedRadio is null && OptionEquals(radio.Option, _value))
        {
            _selectedRadio = radio;
            radio.SetChecked(true);
        }

        return Task.CompletedTask;
    }

    internal void UnregisterRadio(CustomRadio<T> radio)
    {
        _radios.Remove(radio);
        if (ReferenceEquals(_selectedRadio, radio))
            _selectedRadio = null;
    }

    /// <summary>
    /// Unchecks the radio before the base clears the value.
    /// </summary>
    protected override Task ResetValueAsync()
    {
        CheckRadio(null);
        return base.ResetValueAsync();
    }

    /// <summary>
    /// Radios are compared by reference, so exactly one (or none, for null) ends up checked.
    /// </summary>
    private void CheckRadio(CustomRadio<T>? radio)
    {
        _selectedRadio = radio;
        foreach (var r in _radios.ToArray())
            r.SetChecked(ReferenceEquals(r, radio));
    }

    private static bool OptionEquals(T option1, T option2) => EqualityComparer<T>.Default.Equals(option1, option2);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "role", "radiogroup");
        builder.AddAttribute(2, "class", Classname);
        builder.AddAttribute(3, "style", Style);
        builder.AddMultipleAttributes(4, UserAttributes);

        builder.OpenComponent<CascadingValue<ICustomRadioGroup>>(5);
        builder.AddComponentParameter(6, "Value", this);
        builder.AddComponentParameter(7, "IsFixed", true);
        builder.AddComponentParameter(8, "ChildContent", ChildContent);
        builder.CloseComponent();

        builder.CloseElement();
    }
}
