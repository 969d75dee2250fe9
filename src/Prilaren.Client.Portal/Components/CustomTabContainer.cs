/*
 * Holds the selected option of type T as a MudBlazor form value and keeps a set of child tab
 * panels in sync with it. The container cascades itself to its content once. Each panel registers
 * during initialization and is removed on disposal, and a panel whose Option equals the current
 * value becomes the active one. Selection runs in both directions: setting the value checks the
 * matching panel, and clicking a panel sets the value, raises ActiveTabPanelChanged and
 * re-validates. The two SetActiveTabAsync overloads call each other with a false flag, so the
 * exchange stops after one round.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using MudBlazor.Utilities;
using MudBlazor.Utilities.Exceptions;

namespace Prilaren.Client.Portal.Components;

public class CustomTabContainer<T> : MudFormComponent<T, T>, ICustomTabContainer
{
    /// <summary>
    /// Registered panels; a panel added twice is kept once.
    /// </summary>
    readonly HashSet<CustomTabPanel<T>> _tabs = [];

    /// <summary>
    /// Panel currently marked checked, or null when no registered panel matches the value or the
    /// active one was unregistered.
    /// </summary>
    private CustomTabPanel<T> _activeTabPanel;

    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public RenderFragment ChildContent { get; set; }

    [Parameter]
    [Category(CategoryTypes.FormComponent.Appearance)]
    public string TabContainerClass { get; set; }

    [Parameter]
    [Category(CategoryTypes.FormComponent.Appearance)]
    public string TabPanelClass { get; set; }

    /// <summary>
    /// Defaults to the first 8 characters of a new GUID string and is rendered as the container
    /// div's id.
    /// </summary>
    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public string Id { get; set; } = Guid.NewGuid().ToString()[..8];

    /// <summary>
    /// Defaults to a full new GUID string; each panel uses it as the name of its hidden radio
    /// input, so all panels of one container form one group.
    /// </summary>
    [Parameter]
    [Category(CategoryTypes.FormComponent.Behavior)]
    public string Name { get; set; } = Guid.NewGuid().ToString();
    
    [Parameter]
    [Category("Data")]
    public T ActiveTabPanel
    {
        get => _value;
        // The setter starts the update without awaiting it, so the panel switch, change callback
        // and validation may finish after the assignment returns.
        set => SetActiveTabAsync(value, true).SafeFireAndForget();
    }
    
    [Parameter]
    [Category("Filtering")]
    public Func<T, bool> Filter { get; set; }
    
    [Parameter]
    public EventCallback<T> ActiveTabPanelChanged { get; set; }

    protected string TabContainerClassnames =>
        new CssBuilder("revive-tab-container")
            .AddClass(Class)
            .Build();
    
    public CustomTabContainer()
        : base(new MudBlazor.Converter<T, T>())
    {
    }
    
    /// <summary>
    /// Called by each panel when it receives the cascaded container. It reads the first generic
    /// argument of the panel's runtime type, so a CustomTabPanel&lt;int&gt; inside a
    /// CustomTabContainer&lt;string&gt; throws.
    /// </summary>
    public void CheckGenericTypeMatch(object select_item)
    {
        Type select_item_arg = select_item.GetType().GenericTypeArguments[0];

        if (select_item_arg != typeof(T))
            throw new GenericTypeMismatchException(nameof(CustomTabContainer<T>), nameof(CustomTabPanel<T>), typeof(T), select_item_arg);
    }

    /// <summary>
    /// Starting from a value, this stores it and, when updateRadio is true, checks the first panel
    /// with an equal Option (or none). It then raises ActiveTabPanelChanged, validates and
    /// re-renders. An equal value returns before any of this, so no callback fires.
    /// </summary>
    public async Task SetActiveTabAsync(T option, bool updateRadio)
    {
        if (OptionEquals(_value, option))//value hasn't changed, do nothing
        {
            return;
        }
        _value = option;
        if (updateRadio)//if update radio is false, this change is from clicking a tab container already, setting it again is wasteful
        {
            // Passing false stops the panel overload from calling back into this method.
            await SetActiveTabAsync(_tabs.FirstOrDefault(x => OptionEquals(x.Option, _value)), false);
        }
        await ActiveTabPanelChanged.InvokeAsync(_value);
        await BeginValidateAsync();

        StateHasChanged();
    }

    /// <summary>
    /// Entry point for a user's choice of panel; marking the form Touched here is what separates it
    /// from a programmatic value change.
    /// </summary>
    internal Task SetActiveTabAsync(CustomTabPanel<T> tabPanel)
    {
        Touched = true;
        return SetActiveTabAsync(tabPanel, true);
    }

    /// <summary>
    /// Does nothing when tabPanel is already active. Otherwise it updates every panel's Checked
    /// flag and, when updateOption is true, pushes the panel's Option (default(T) for a null panel)
    /// into the value with updateRadio false.
    /// </summary>
    protected async Task SetActiveTabAsync(CustomTabPanel<T> tabPanel, bool updateOption)
    {
        if (_activeTabPanel != tabPanel)// An undesirable behaviour here would be to continue if _activeTabPanel is the same as tabPanel
        {
            _activeTabPanel = tabPanel;

            // Iterates over a copy, so the set can change while panels re-render without breaking
            // the enumeration.
            foreach (var i in _tabs.ToArray())
            {
                i.SetChecked(i == _activeTabPanel);
            }

            if (updateOption)
            {
                await SetActiveTabAsync((GetOptionOrDefault(_activeTabPanel)), false);
            }
        }
    }

    internal Task RegisterTabPanelAsync(CustomTabPanel<T> tabPanel)
    {
        _tabs.Add(tabPanel);
        // Only the first matching panel becomes active; later panels with the same Option stay
        // unchecked. Passing false leaves the value unchanged.
        if (_activeTabPanel == null && OptionEquals(tabPanel.Option, _value))
        {
            return SetActiveTabAsync(tabPanel, false);
        }
        return Task.CompletedTask;
    }

    internal void UnregisterTabPanel(CustomTabPanel<T> tabPanel)
    {
        _tabs.Remove(tabPanel);

        // The value is kept and only the active pointer is cleared, so a panel registered later
        // with the same Option can become active.
        if (_activeTabPanel == tabPanel)
        {
            _activeTabPanel = null;
        }
    }
    
    private static T GetOptionOrDefault(CustomTabPanel<T> tabPanel) => tabPanel == null ? default : tabPanel.Option;

    private static bool OptionEquals(T option1, T option2)
    {
        // The default comparer treats two nulls as equal and otherwise uses T's own equality.
        return EqualityComparer<T>.Default.Equals(option1, option2);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<CustomTabContainer<T>>>(0);
        builder.AddComponentParameter(1, "Value", this);
        // IsFixed means children receive this instance once and are not re-rendered when the
        // container changes.
        builder.AddComponentParameter(2, "IsFixed", true);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)BuildTabContainer);
        builder.CloseComponent();
    }

    private void BuildTabContainer(RenderTreeBuilder builder)
    {
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "role", "tabcontainer");
        // User attributes are added before class, id and style, so those explicit values take
        // precedence over matching splatted ones.
        builder.AddMultipleAttributes(6, UserAttributes);
        builder.AddAttribute(7, "class", TabContainerClassnames);
        builder.AddAttribute(8, "id", Id);
        builder.AddAttribute(9, "style", Style);
        builder.AddContent(10, ChildContent);
        // Slider element, rendered after the panels with the hidden class.
        builder.AddMarkupContent(11, "<div class=\"revive-tab-slider hidden\"></div>");
        builder.CloseElement();
    }
}
