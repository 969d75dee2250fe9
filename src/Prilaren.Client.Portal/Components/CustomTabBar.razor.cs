using Prilaren.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;

namespace Prilaren.Client.Portal.Components {
    /// <summary>
    /// Tab bar whose items act as one radio group: it owns the registered items, keeps exactly one
    /// or none checked, and moves a slider between them through JavaScript.
    /// </summary>
    public class CustomTabBar<T> : MudComponentBase {
        #region Props for the tab-bar
        /// <summary>
        /// A HashSet, so registering the same item twice adds it only once; lookups take the first
        /// match in set order.
        /// </summary>
        private HashSet<CustomTabBarItem<T>> _tabs = new();
        private readonly string _elementId = "tab-bar" + Guid.NewGuid().ToString()[..8];
        private CustomTabBarItem<T>? _selectedTab;

        [Inject]
        private AllServices Services { get; set; } = null!;

        /// <summary>
        /// The name for the radio button group.
        /// </summary>
        [Parameter]
        public string Name { get; set; } = Guid.NewGuid().ToString(); // Default name

        protected string Classname => new CssBuilder("main-tab-bar")
            .AddClass(Class)
            .Build();

        /// <summary>
        /// The ChildContent of the TabBar, typically containing the tab items.
        /// The TabBar is cascaded to them so they can register themselves.
        /// </summary>
        [Parameter]
        public RenderFragment? ChildContent { get; set; }


        /// <summary>
        /// If true, disables interactions with the TabBar.
        /// </summary>
        [Parameter]
        public bool Disabled { get; set; }

        /// <summary>
        /// The data render for the current option
        /// </summary>
        [Parameter]
        public T SelectedOption {
            // Setting an equal value does nothing; otherwise the matching tab is selected. The
            // returned task is not awaited here, so the slider move and delay run on after the
            // setter returns.
            get => _value;
            set {
                if (OptionEquals(_value, value)) {
                    return;
                }
                _value = value;
                UpdateSelectedTab(_value);
            }
        }

        /// <summary>
        /// Event handler for when the option is changed
        /// </summary>
        [Parameter]
        public EventCallback<T> SelectedOptionChanged { get; set; }

        /// <summary>
        /// The default option to return to when nothing is selected
        /// </summary>
        [Parameter]
        public T DefaultOption { get; set; } = default!;

        /// <summary>
        /// Marks the Tab bar as Read-Only
        /// </summary>
        [Parameter]
        public bool ReadOnly { get; set; }

        public bool CheckMe { get; set; }

        protected T _value = default!;

        #endregion

        #region Handling Selected values

        /// <summary>
        /// Falls back to the tab for DefaultOption, then to no selection. With a value type T,
        /// DefaultOption is never null, so the fallback is always tried.
        /// </summary>
        internal Task UpdateSelectedTab(T value) {
            var tab = _tabs.FirstOrDefault(x => OptionEquals(x.Option, value));
            if (tab != null) {
                return SetSelectedTabAsync(tab);
            }
            // if a default option is present then perform the same action for that item
            // else reset the selected option
            if (DefaultOption != null) {
                var defaultTab = _tabs.FirstOrDefault(x => OptionEquals(x.Option, DefaultOption));
                if (defaultTab != null) {
                    return SetSelectedTabAsync(defaultTab);
                }
            }
            ResetSelectedTabAsync();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Resets the selected tab and sets all tabs to unchecked.
        /// </summary>
        internal void ResetSelectedTabAsync() {
            // With _selectedTab null, every tab receives SetChecked(false).
            _selectedTab = null; // Reset the selected tab
            foreach (var tab in _tabs) {
                tab.SetChecked(tab == _selectedTab);
            }
            StateHasChanged();
        }

        /// <summary>
        /// Sets the selected tab and ensures all others are unchecked.
        /// </summary>
        /// <param name="tab"></param>
        internal async Task SetSelectedTabAsync(CustomTabBarItem<T> tab) {
            // Get an update on the slider
            if (_selectedTab != null) {
                // The slider moves only when a tab was already selected, so the first selection
                // appears without animation.
                await Services.Javascript.UpdateTabSlider(_elementId, _selectedTab.GetElementId()!, tab.GetElementId()!);
                // The checked state switches 250 ms later, after the slider has reached the new
                // tab.
                await Task.Delay(250); // Visual delay to allow animations to complete to the new destination
            }

            _selectedTab = tab; // Set the selected tab
            foreach (var tabItem in _tabs) {
                tabItem.SetChecked(tabItem == _selectedTab);
            }
            StateHasChanged();
        }

        /// <summary>
        /// Selecting the current value again does nothing, so SelectedOptionChanged fires only on a
        /// real change and only after the tabs are updated.
        /// </summary>
        internal async Task TriggerCallback(T option) {
            if (!OptionEquals(_value, option)) {
                _value = option;
                await UpdateSelectedTab(option);
                if (SelectedOptionChanged.HasDelegate) {
                    await SelectedOptionChanged.InvokeAsync(option);
                }
            }
        }

        /// <summary>
        /// Unchecks the selected tab and clears the selection
        /// </summary>
        internal void ResetValue() {
            // Only the tab is unchecked; _value and SelectedOptionChanged stay as they were, so
            // the bound value does not change.
            if (_selectedTab != null) {
                _selectedTab.SetChecked(false);
                _selectedTab = null!;
            }
        }

        #endregion

        #region Interaction Methods

        /// <summary>
        /// Registers a tab, also called when for instance a tab becomes visible due to
        /// using @if or @switch to control tabs.
        /// </summary>
        /// <param name="tab"></param>
        internal async Task RegisterRadioAsync(CustomTabBarItem<T> tab) {
            // A tab registered after the value was set becomes checked if it matches and nothing
            // is selected yet.
            _tabs.Add(tab);
            // Select the tab matching the current value if none is selected yet
            if (_selectedTab == null && OptionEquals(tab.Option, _value)) {
                await SetSelectedTabAsync(tab);
            }
        }

        /// <summary>
        /// Unregisters a tab (such as when using @if or @switch to control visibility).
        /// </summary>
        /// <param name="tab"></param>
        internal void UnregisterRadio(CustomTabBarItem<T> tab) {
            _tabs.Remove(tab);
            // Clearing the reference stops the next selection from animating the slider from a
            // removed element.
            if (_selectedTab == tab) {
                _selectedTab = null; // Reset if the unregistered tab was selected
            }
        }

        #endregion

        #region Helper methods
        /// <summary>
        /// Gets the disabled state of the TabBar.
        /// </summary>
        /// <returns>True if the TabBar is disabled, otherwise false.</returns>
        internal bool GetDisabledState() => Disabled;
        internal bool GetReadOnlyState() => ReadOnly;

        /// <summary>
        /// Uses the default equality comparer for T, so null equals null and reference types
        /// without an Equals override compare by reference.
        /// </summary>
        private static bool OptionEquals(T option1, T option2) => EqualityComparer<T>.Default.Equals(option1, option2);
        #endregion

        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", Classname);
            builder.AddAttribute(2, "style", Style);
            builder.AddAttribute(3, "id", _elementId);

            builder.OpenComponent<CascadingValue<CustomTabBar<T>>>(4);
            builder.AddComponentParameter(5, "Value", this);
            // The bar cascades itself so every item inside ChildContent can register with it and
            // read its state.
            builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(content => content.AddContent(7, ChildContent)));
            builder.CloseComponent();

            // The slider element starts hidden; only the JavaScript slider update uses it.
            builder.AddMarkupContent(8, "\n    <div class=\"tab-slider hidden\"></div>");
            builder.CloseElement();
        }
    }
}
