/*
 * Implements a dropdown-style picker: the header shows a title for the current value, and the body
 * holds CustomSelectOption children that receive this group through a fixed cascading value.
 * Options register and unregister themselves, and the group keeps them in a set and marks the one
 * whose Option matches the current value. A new value can arrive through the SelectedOption
 * parameter or through TriggerCallback when an option is picked. Either way it updates _value,
 * re-marks the options and re-renders, and TriggerCallback also raises SelectedOptionChanged.
 * After the first render a JavaScript handler is attached to the rendered outer div by its id.
 */
using Prilaren.Abstractions.Extensions;
using Prilaren.Client.Interfaces;
using Prilaren.Client.Portal.Components.Base;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using MudBlazor.Utilities;
using MudBlazor.Utilities.Exceptions;

namespace Prilaren.Client.Portal.Components;

public class CustomSelectGroup<T> : CustomFormComponent<T, T>
{
    /// <summary>
    /// Slices the first eight characters of Name, so a Name shorter than eight characters makes
    /// this throw. With the default Guid name it yields "select_" followed by the Guid's first
    /// group of hex digits.
    /// </summary>
    public string Id => "select_" + Name[..8];

    private string Classname =>
        new CssBuilder("custom-select")
            .AddClass(Class)
            .AddClass("over", Overlay)
            .AddClass("disabled", Disabled)
            .Build();

    private static string HeaderClassname =>
        new CssBuilder("custom-select-expansion-header")
            .Build();
    
    private string ContentClassname =>
        new CssBuilder("custom-select-expansion-content")
            .AddClass(ContentClass)
            .Build();
    
    /// <summary>
    /// Adds a highlight background whenever the selected option differs from BadOption, as
    /// CheckIfDefault decides.
    /// </summary>
    private string StyleOptions => Style + (CheckIfDefault(SelectedOption, BadOption) ? "" : " background-color: #ddecff;");
    
    /// <summary>
    /// The registered option currently marked checked. It is null until one matches _value, and it
    /// becomes null again when that option unregisters.
    /// </summary>
    private CustomSelectOption<T>? _selectedRadio;
    /// <summary>
    /// Set of registered options, so registering the same option twice has no effect.
    /// </summary>
    private readonly HashSet<CustomSelectOption<T>> _radios = new();

    [Parameter] public string Name { get; set; } = Guid.NewGuid().ToString();

    /// <summary>
    /// For an enum T the default comes from EnumExtensions.GetFirstEnumValue; for any other type it
    /// is default(T).
    /// </summary>
    [Parameter] public T BadOption { get; set; } = SetDefault(default);

    [Inject] protected IJavascriptService Javascript { get; set; } = null!;
    
    [Parameter] public string DefaultTitleContent { get; set; } = "Select an option";

    public CustomSelectGroup() : base(new MudBlazor.Converter<T, T>())
    {
    }

    #region parameters

    /// <summary>
    /// Child content of component.
    /// </summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Disable radio buttons.
    /// </summary>
    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public bool Overlay { get; set; }

    /// <summary>
    /// Optional conversion for the option data.
    /// </summary>
    [Parameter]
    public Func<T, string>? TextConverter { get; set; }

    /// <summary>
    /// When this option is set, the default title is not shown for the bad option.
    /// </summary>
    [Parameter]
    public bool BadOptionDisabled { get; set; }

    /// <summary>
    /// Currently selected option. 
    /// </summary>
    [Parameter]
    public T SelectedOption
    {
        get => _value;
        set
        {
            if (OptionEquals(_value, value))
                return;

            _value = value;
            UpdateSelectedOption(_value);
        }
    }

    /// <summary>
    /// Searches the registered options in turn by value equality. When none matches, the previous
    /// selection and its check marks are left as they are.
    /// </summary>
    public void UpdateSelectedOption(T value)
    {
        var existingRadio = _radios.FirstOrDefault(x => OptionEquals(x.Option, value));
        if (existingRadio is not null)
            SetSelectedRadioAsync(existingRadio);
    }

    /// <summary>
    /// Runs synchronously despite its name. It records the radio, then sets each registered
    /// option's check flag by reference identity, so only that instance stays checked.
    /// </summary>
    public void SetSelectedRadioAsync(CustomSelectOption<T> radio)
    {
        _selectedRadio = radio;
        foreach (var r in _radios)
            r.SetChecked(ReferenceEquals(r, _selectedRadio));

        StateHasChanged();
    }
    
    /// <summary>
    /// Does nothing when the option equals the current value or the group is disabled. Otherwise it
    /// updates the value and the check marks and runs NotifyUpdate, then raises
    /// SelectedOptionChanged and returns that task to the caller.
    /// </summary>
    internal Task TriggerCallback(T option)
    {
        if (!OptionEquals(_value, option) && !Disabled)
        {
            _value = option;
            UpdateSelectedOption(option);
            NotifyUpdate();
        
            if (SelectedOptionChanged.HasDelegate)
                return SelectedOptionChanged.InvokeAsync(option);

            _value = option;
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Only the first registered option matching _value is selected here. Later matches are added
    /// to the set but stay unchecked, and the method always returns a completed task.
    /// </summary>
    public Task RegisterRadioAsync(CustomSelectOption<T> radio)
    {
        _radios.Add(radio);
        if (_selectedRadio is null && OptionEquals(radio.Option, _value))
        {
            _selectedRadio = radio;
            radio.SetChecked(true);
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Clearing _selectedRadio lets a later registration whose Option matches become the selected
    /// one again.
    /// </summary>
    public void UnregisterRadio(CustomSelectOption<T> radio)
    {
        _radios.Remove(radio);
        if (ReferenceEquals(_selectedRadio, radio))
            _selectedRadio = null!;
    }

    [Parameter] public string TitleContent { get; set; } = null!;

    [Parameter] public string ContentClass { get; set; } = null!;

    [Parameter] public string ContentStyle { get; set; } = null!;

    /// <summary>
    /// Fires after user changed selected option.
    /// can be bound to the SelectedOption using @bind-SelectedOption.
    /// </summary>
    [Parameter]
    public EventCallback<T> SelectedOptionChanged { get; set; }

    #endregion

    /// checks whether a value equals the default, validating enum values first
    private static bool CheckIfDefault<T0>(T0 value, T0 defaultValue)
    {
        // Enum values pass through EnumExtensions.ValidateSetEnum before the comparison. A null
        // value counts as not equal to the default.
        if (typeof(T0).IsEnum && value is Enum enumValue)
        {
            value = (T0)(object)EnumExtensions.ValidateSetEnum(enumValue);
        }

        return value?.Equals(defaultValue) ?? false;
    }
    
    private static T SetDefault(T value)
    {
        return typeof(T).IsEnum ? (T)(object)EnumExtensions.GetFirstEnumValue(typeof(T)) : value;
    }
    /// <summary>
    /// Picks the title in order of precedence: DefaultTitleContent when BadOptionDisabled is false
    /// and the selection equals BadOption, then TitleContent, then TextConverter, then the value's
    /// string form, which is empty for null.
    /// </summary>
    public string Title
    {
        get
        {
            if (!BadOptionDisabled && CheckIfDefault(SelectedOption, BadOption))
                return DefaultTitleContent;

            if (TitleContent != null) 
                return TitleContent;
            if (TextConverter != null)
                return TextConverter.Invoke(SelectedOption);
            return $"{SelectedOption}";
        }
    }

    /// <summary>
    /// The selector "#" + Id targets the outer div rendered with the same Id, which exists only
    /// once the first render is done.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await Javascript.SelectGroupHandler("#" + Id);
        }
        
        await base.OnAfterRenderAsync(firstRender);
    }

    /// <summary>
    /// Expects a generic object, compares its first type argument with T, and throws
    /// GenericTypeMismatchException when they differ.
    /// </summary>
    public void CheckGenericTypeMatch(object select_item)
    {
        var itemType = select_item.GetType().GenericTypeArguments[0];
        if (itemType != typeof(T))
        {
            throw new GenericTypeMismatchException("RadioGroup", "Radio", typeof(T), itemType);
        }
    }

    /// <summary>
    /// The default equality comparer handles nulls, so two null options count as equal.
    /// </summary>
    private static bool OptionEquals(T option1, T option2)
    {
        return EqualityComparer<T>.Default.Equals(option1, option2);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", Id);
        builder.AddAttribute(2, "class", Classname);
        builder.AddAttribute(3, "style", StyleOptions);

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "jquery-wrapper");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", HeaderClassname);
        builder.OpenElement(8, "span");
        builder.AddContent(9, Title);
        builder.CloseElement();
        builder.AddMarkupContent(10, "<i class=\"fas fa-chevron-down\"></i>");
        builder.CloseElement();

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", ContentClassname);
        builder.AddAttribute(13, "style", ContentStyle);
        builder.AddAttribute(14, "role", "radiogroup");
        builder.AddMultipleAttributes(15, UserAttributes);

        // IsFixed tells the framework that the cascaded group never changes, so children receive
        // it once and do not subscribe to updates.
        builder.OpenComponent<CascadingValue<CustomSelectGroup<T>>>(16);
        builder.AddAttribute(17, "Value", this);
        builder.AddAttribute(18, "IsFixed", true);
        // ChildContent is wrapped in a fragment so the options render inside the cascading value
        // and can receive this group.
        builder.AddAttribute(19, "ChildContent", (RenderFragment)(childBuilder => childBuilder.AddContent(20, ChildContent)));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
