/*
 * Form component that keeps one selected value of type T in sync with the child TabBarItem<T>
 * components that register with it. Selection can start from either side: setting SelectedOption
 * finds the matching tab, and a clicked tab pushes its option back as the value. Each path passes
 * a flag so the other side is updated once without coming back round. When the selection moves
 * between two tabs, a JavaScript slider update and a 250 ms pause come before the checked states
 * change. Each value change raises SelectedOptionChanged, runs validation and notifies the form
 * field.
 */
using System.Diagnostics.CodeAnalysis;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using MudBlazor.Utilities;
using MudBlazor.Utilities.Exceptions;

namespace Prilaren.Client.Portal.Components.Header
{
    public partial class TabBar<T> : MudFormComponent<T, T>, ITabBar
    {
        private TabBarItem<T> _selectedTab;
        private HashSet<TabBarItem<T>> _tabs = new HashSet<TabBarItem<T>>();
        /// <summary>
        /// A random eight-character suffix gives each instance its own id, which is passed to the
        /// JavaScript slider call.
        /// </summary>
        private string _elementId = "tab-bar" + Guid.NewGuid().ToString().Substring(0, 8);

        [Parameter]
        [Category(CategoryTypes.FormComponent.Behavior)]
        public string Name { get; set; } = Guid.NewGuid().ToString();

        [Inject]
        private AllServices Services { get; set; }

        protected string Classname =>
            new CssBuilder("main-tab-bar")
            .AddClass(Class)
            .Build();

        [Parameter]
        [Category(CategoryTypes.FormComponent.Behavior)]
        public Func<T, string> TextConverter { get; set; }

        [Parameter]
        [Category(CategoryTypes.FormComponent.Behavior)]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        [Category(CategoryTypes.FormComponent.Behavior)]
        public bool Disabled { get; set; }

        [Parameter]
        [Category(CategoryTypes.FormComponent.Behavior)]
        public bool ReadOnly { get; set; }

        [Parameter]
        public Func<T, Task> CustomTabNavigation { get; set; }

        [Parameter]
        [Category(CategoryTypes.FormComponent.Data)]
        public T SelectedOption
        {
            get => _value;
            // A property setter cannot await, so the returned task is handed to SafeFireAndForget,
            // and the caller does not wait for tab updates or callbacks.
            set => SetSelectedOptionAsync(value, true).SafeFireAndForget();
        }

        /// <summary>
        /// Fired when the value has changed
        /// </summary>
        [Parameter]
        public EventCallback<T> SelectedOptionChanged { get; set; }

        public TabBar() : base(new MudBlazor.Converter<T, T>()) { }

        internal bool GetDisabledState() => Disabled;
        internal bool GetReadOnlyState() => ReadOnly;

        protected async Task SetSelectedOptionAsync(T option, bool updateTab)
        {
            // Setting the current value again does nothing, so no events fire and no validation
            // runs.
            if (!OptionEquals(_value, option))
            {
                _value = option;

                if (updateTab)
                {
                    var selectedTab = _tabs.FirstOrDefault(r => OptionEquals(r.Option, _value));
                    // don't pass updateValue=true here otherwise we end up here again
                    await SetSelectedTabAsync(selectedTab, false);
                }

                // The tab is updated before SelectedOptionChanged is raised, then validation runs,
                // then the field change is reported.
                await SelectedOptionChanged.InvokeAsync(_value);
                await BeginValidateAsync();
                FieldChanged(SelectedOption);
            }
        }
        public void CheckGenericTypeMatch(object selectItem)
        {
            // The item's runtime type must be generic, and its first type argument is compared
            // with T.
            var tabBarItemGenericType = selectItem.GetType().GenericTypeArguments[0];

            if (tabBarItemGenericType != typeof(T))
            {
                throw new GenericTypeMismatchException(nameof(TabBar<T>), nameof(TabBarItem<T>), typeof(T), tabBarItemGenericType);
            }
        }

        internal Task SetSelectedRadioAsync(TabBarItem<T> tab)
        {
            Touched = true;

            // With a custom navigation callback, a click on a different tab goes only to the
            // callback, and the selection stays as it is. A click on the already selected tab
            // still goes through normal selection.
            if (CustomTabNavigation is not null && !Equals(tab, _selectedTab))
            {
                return CustomTabNavigation(tab.Option);
            }

            return SetSelectedTabAsync(tab, true);
        }

        protected async Task SetSelectedTabAsync(TabBarItem<T> tab, bool updateOption)
        {
            if (_selectedTab != tab)
            {
                // The slider is animated only when moving from one tab to another, not on the
                // first selection or when clearing.
                if (_selectedTab != null && tab != null)
                {
                    await Services.Javascript.UpdateTabSlider(_elementId, _selectedTab.GetElementId(), tab.GetElementId());
                    await Task.Delay(250);
                }

                await SelectTabAsync(tab, updateOption);
            }
        }

        internal async Task SelectTabAsync(TabBarItem<T> tab, bool updateOption)
        {
            _selectedTab = tab;

            foreach (var t in _tabs)
            {
                // Only the selected tab ends up checked, and a null tab unchecks every tab.
                t.SetChecked(t == _selectedTab);
            }

            if (updateOption)
            {
                // A null tab sets the value to default(T), and updateTab is false so the tab is
                // not looked up again.
                await SetSelectedOptionAsync(GetOptionOrDefault(_selectedTab), false);
            }
        }

        internal Task RegisterRadioAsync(TabBarItem<T> tab)
        {
            _tabs.Add(tab);
            // Only the first registered tab that matches the current value is selected, because
            // later matches find _selectedTab already set.
            if (_selectedTab is null && OptionEquals(tab.Option, _value))
            {
                return SetSelectedTabAsync(tab, false);
            }

            return Task.CompletedTask;
        }

        internal void UnregisterRadio(TabBarItem<T> tab)
        {
            _tabs.Remove(tab);
            // Removing the selected tab clears the selection but leaves the value unchanged.
            if (_selectedTab == tab)
            {
                _selectedTab = null;
            }
        }

        protected override Task ResetValueAsync()
        {
            // The tab is unchecked and forgotten before the base class resets the value.
            if (_selectedTab is not null)
            {
                _selectedTab.SetChecked(false);
                _selectedTab = null;
            }

            return base.ResetValueAsync();
        }

        /// <summary>
        /// Returns the Option of the selected tab. When the selected tab is null, returns the default value of T.
        /// </summary>
        /// <param name="tab"></param>
        /// <returns></returns>
        private static T GetOptionOrDefault(TabBarItem<T> tab)
        {
            if (tab == null)
            {
                return default;
            }

            return tab.Option;
        }

        private static bool OptionEquals(T option1, T option2)
        {
            // Uses the default comparer for T, so two nulls are equal and IEquatable<T> is used
            // when T implements it.
            return EqualityComparer<T>.Default.Equals(option1, option2);
        }
    }
}
