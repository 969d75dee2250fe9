using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Services;
using MudBlazor.Utilities;


namespace Prilaren.Client.Portal.Components {
    /// <summary>
    /// One tab of a CustomTabBar; it needs the cascaded bar and is not meant to work without one.
    /// </summary>
    public class CustomTabBarItem<T> : MudComponentBase, IDisposable {
        readonly string _elementId = "tab" + Guid.NewGuid().ToString()[..8];

        /// <summary>
        /// Created on first render; Dispose skips it if it was never created or when JavaScript is
        /// unavailable.
        /// </summary>
        private IKeyInterceptor _keyInterceptor = null!;

        [Inject]
        private IKeyInterceptorFactory KeyInterceptorFactory { get; set; } = null!;

        /// <summary>
        /// The ripple is dropped when the tab is disabled as well as when DisableRipple is set.
        /// </summary>
        protected string Classname => new CssBuilder("tab-bar-item")
            .AddClass("mud-ripple", !DisableRipple && !IsDisabled)
            .AddClass("disabled", IsDisabled)
            .AddClass("active", Checked)
            .AddClass(Class)
            .Build();

        /// <summary>
        /// Gets or sets the TabBar that contains this tab item.
        /// </summary>
        [CascadingParameter]
        protected CustomTabBar<T>? TabBar { get; set; }

        /// <summary>
        /// Gets or sets the color of the badge displayed on the tab item.
        /// </summary>
        [Parameter]
        public Color BadgeColor { get; set; } = Color.Info;

        /// <summary>
        /// Gets or sets the data to display in the badge of the tab item.
        /// </summary>
        [Parameter]
        public string BadgeData { get; set; } = null!;

        /// <summary>
        /// Gets or sets the option associated with this tab item.
        /// This can be any value that represents the state of the tab.
        /// </summary>
        [Parameter]
        public T Option { get; set; } = default!;

        /// <summary>
        /// If this is set to true, the tab button will not have a ripple effect.
        /// </summary>
        [Parameter]
        public bool DisableRipple { get; set; }

        /// <summary>
        /// If true, the tab is disabled and cannot be clicked.
        /// </summary>
        [Parameter]
        public bool Disabled { get; set; }

        /// <summary>
        /// The ChildContent of the tab item, representing the content displayed within this tab.
        /// </summary>
        [Parameter]
        public RenderFragment ChildContent { get; set; } = null!;

        /// <summary>
        /// If set and no ChildContent is given, the tab will show an icon element with the specified CSS class.
        /// </summary>
        [Parameter]
        public string? Icon { get; set; }

        /// <summary>
        /// Gets or sets the description of the tab item, shown as text when no ChildContent is given.
        /// </summary>
        [Parameter]
        public string? Description { get; set; }

        /// <summary>
        /// Gets a value indicating whether the current tab item is disabled.
        /// This considers both the tab's own disabled status and the disabled status of its parent TabBar.
        /// </summary>
        private bool IsDisabled => Disabled || TabBar!.GetDisabledState();

        /// <summary>
        /// Gets a value indicating whether the tab item is currently checked (selected).
        /// </summary>
        internal bool Checked { get; private set; }

        /// <summary>
        /// Sets the checked state of the tab item.
        /// If the new state differs from the current state, the component state is marked to be updated.
        /// </summary>
        /// <param name="value">The new checked state (true if selected, false otherwise).</param>
        internal void SetChecked(bool value) {
            if (Checked == value) {
                return; // No change needed if the state is the same
            }
            Checked = value;
            StateHasChanged();
        }

        /// <summary>
        /// Selects this tab item, triggering its callback if defined.
        /// </summary>
        public Task SelectAsync() => TabBar!.TriggerCallback(Option);

        /// <summary>
        /// Handles the click event on the tab item.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation.</returns>
        internal Task OnClickAsync() {
            // Read-only blocks clicks just like disabled, but does not gray the tab out.
            if (IsDisabled || TabBar!.GetReadOnlyState()) {
                return Task.CompletedTask;
            }
            return TabBar!.TriggerCallback(Option);
        }

        /// <summary>
        /// Handles keyboard input for the tab item.
        /// Supports selection via Enter or Space keys, and resetting via Backspace key.
        /// </summary>
        /// <param name="keyboardEventArgs">The keyboard event arguments containing information about the key pressed.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        protected internal async Task HandleKeyDownAsync(KeyboardEventArgs keyboardEventArgs) {
            // Backspace clears only the bar's checked tab, not its value; see ResetValue.
            if (IsDisabled || TabBar!.GetReadOnlyState()) {
                return; // Ignore key events if the tab item is disabled
            }
            switch (keyboardEventArgs.Key) {
                case "Enter":
                case "NumpadEnter":
                case " ": // Space key
                    await SelectAsync(); // Trigger selection
                    break;
                case "Backspace":
                    TabBar!.ResetValue(); // Reset the value
                    break;
            }
        }

        /// <summary>
        /// Gets the element ID for the tab item, which can be used for accessibility and styling purposes.
        /// </summary>
        /// <returns>The element ID of the tab item.</returns>
        public string GetElementId() => _elementId;

        protected override void OnInitialized() {
            // The returned task is not awaited, so OnInitialized can finish before an asynchronous
            // selection completes.
            TabBar!.RegisterRadioAsync(this);
            base.OnInitialized();
        }

        /// <summary>
        /// Unregisters the tab item from its parent TabBar when disposed.
        /// </summary>
        public void Dispose() {
            // Unregistering first means the bar never checks or slides to a disposed tab.
            TabBar!.UnregisterRadio(this);
            if (IsJSRuntimeAvailable) {
                _keyInterceptor?.Dispose();
            }
        }

        /// <summary>
        /// Handles logic after the component has rendered, specifically setting up key event interception on first render.
        /// </summary>
        /// <param name="firstRender">Indicates whether this is the first time the component is being rendered.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        protected override async Task OnAfterRenderAsync(bool firstRender) {
            // Runs once, because the label id only exists after the first render. The prevent
            // settings stop page scrolling on Space and the default handling of the other keys.
            if (firstRender) {
                _keyInterceptor = KeyInterceptorFactory.Create();
                await _keyInterceptor.Connect(_elementId, new KeyInterceptorOptions {
                    TargetClass = "mud-button-root",
                    Keys = {
                        new KeyOptions { Key = " ", PreventDown = "key+none", PreventUp = "key+none" },
                        new KeyOptions { Key = "Enter", PreventDown = "key+none" },
                        new KeyOptions { Key = "NumpadEnter", PreventDown = "key+none" },
                        new KeyOptions { Key = "Backspace", PreventDown = "key+none" }
                    }
                });
            }

            await base.OnAfterRenderAsync(firstRender);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "tabindex", "0");
            builder.AddAttribute(2, "class", Classname);
            builder.AddAttribute(3, "id", _elementId);
            // Appends 25px of right padding whenever a badge is shown, to make room for it. Style
            // is concatenated directly, so a style without a trailing semicolon runs into the
            // padding.
            builder.AddAttribute(4, "style", Style + (string.IsNullOrEmpty(BadgeData) ? string.Empty : "padding-right: 25px;"));
            builder.AddAttribute(27, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, HandleKeyDownAsync));

            builder.OpenElement(5, "input");
            builder.AddAttribute(6, "tabindex", "-1");
            // User attributes go before the fixed ones, so aria, role, type, name and onclick
            // replace any of the same name.
            builder.AddMultipleAttributes(7, UserAttributes);
            builder.AddAttribute(8, "aria-checked", Checked.ToString().ToLower());
            builder.AddAttribute(9, "aria-disabled", IsDisabled.ToString().ToLower());
            builder.AddAttribute(10, "role", "radio");
            builder.AddAttribute(11, "type", "radio");
            builder.AddAttribute(12, "class", "hidden");
            // Every item in one bar shares its Name, which makes the hidden inputs a single native
            // radio group.
            builder.AddAttribute(13, "name", TabBar?.Name);
            builder.AddAttribute(14, "disabled", IsDisabled);
            builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickAsync));
            builder.CloseElement();

            // ChildContent replaces the icon and description entirely; without it, either one may
            // be left out.
            if (ChildContent == null) {
                if (Icon != null) {
                    builder.OpenElement(16, "i");
                    builder.AddAttribute(17, "class", Icon);
                    builder.CloseElement();
                }
                if (!string.IsNullOrEmpty(Description)) {
                    builder.OpenElement(18, "span");
                    builder.AddContent(19, Description);
                    builder.CloseElement();
                }
            } else {
                builder.AddContent(20, ChildContent);
            }

            if (!string.IsNullOrEmpty(BadgeData)) {
                builder.OpenComponent<MudBadge>(21);
                builder.AddComponentParameter(22, "Color", BadgeColor);
                builder.AddComponentParameter(23, "Class", "mud-tab-badge");
                builder.AddComponentParameter(24, "Content", BadgeData);
                builder.AddComponentParameter(25, "Style", "margin:0px;");
                builder.CloseComponent();
            }

            // The underline element is always rendered; CSS decides whether it shows.
            builder.AddMarkupContent(26, "<span class=\"tab-bar-item-underline\"></span>");
            builder.CloseElement();
        }
    }
}
