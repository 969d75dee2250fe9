using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Services;
using MudBlazor.Utilities;

namespace Prilaren.Client.Portal.Components {
    /// <summary>
    /// One selectable option row that takes its value, callbacks and group id from a cascaded
    /// CustomSelectGroup and renders as a label wrapping a hidden radio input.
    /// </summary>
    public class CustomSelectOption<T> : MudComponentBase, IDisposable {
        /// <summary>
        /// The id ties the rendered label to the key interceptor; eight characters of a new Guid
        /// keep it distinct between instances on one page.
        /// </summary>
        private readonly string _elementId = "select-option_" + Guid.NewGuid().ToString()[..8];

        #region props for individual options
        private CustomSelectGroup<T>? _parent;

        /// <summary>
        /// The icon class tracks Checked, so it changes only after the group calls SetChecked.
        /// </summary>
        private string CheckedIcon => Checked ? "fas fa-check-square" : "far fa-square";
        /// <summary>
        /// ChildContent wins over the group's TextConverter, which wins over Option.ToString(); a
        /// null Option with no converter renders nothing.
        /// </summary>
        private RenderFragment DisplayContent {
            get {
                if (ChildContent != null) {
                    return ChildContent;
                }
                if (CustomSelectGroup?.TextConverter != null) {
                    return builder => builder.AddContent(0, CustomSelectGroup.TextConverter.Invoke(Option));
                }
                return builder => builder.AddContent(0, Option?.ToString());
            }
        }

        [CascadingParameter]
        public bool RightToLeft { get; set; }

        /// <summary>
        /// Grouping component from which the entry will receive parameters.
        /// </summary>
        [CascadingParameter]
        internal CustomSelectGroup<T>? CustomSelectGroup {
            get => _parent;
            // Every time the cascaded group is assigned, it is asked to check that its type
            // argument matches this option's.
            set {
                _parent = value;
                _parent?.CheckGenericTypeMatch(this); // validates if types match
            }
        }

        /// <summary>
        /// Boolean to see if this option is visible for staff only or all user groups
        /// </summary>
        [Parameter]
        public bool IsAdminOnly { get; set; }

        /// <summary>
        /// Shows a Color on the radio button when it's checked.
        /// </summary>
        [Parameter]
        public Color Color { get; set; }

        /// <summary>
        /// Shows a Color on the radio button when it's unchecked.
        /// </summary>
        [Parameter]
        public Color? UnCheckedColor { get; set; }

        /// <summary>
        /// Sets the value of the CustomSelectOption wrapper element
        /// </summary>
        [Parameter]
        public T? Option { get; set; }

        /// <summary>
        /// If true, compact padding will be applied
        /// </summary>
        [Parameter]
        public bool Dense { get; set; }

        /// <summary>
        /// If true, disable ripple effect.
        /// </summary>
        [Parameter]
        public bool DisableRipple { get; set; }

        /// <summary>
        /// If true, option is disabled from interactions
        /// </summary>
        [Parameter]
        public bool Disabled { get; set; }

        /// <summary>
        /// The select option content can be fully overridden using ChildContent, 
        /// although typically only the Label property is set.
        /// </summary>
        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        internal bool Checked { get; private set; }

        [Parameter]
        public Placement Placement { get; set; }

        [Parameter]
        public Size Size { get; set; } = Size.Medium;

        [Inject]
        private IKeyInterceptor KeyInterceptor { get; set; } = null!;

        #endregion

        #region Methods
        /// <summary>
        /// Skips the re-render when the state is unchanged, so the group can set every option on
        /// each selection without re-rendering all of them.
        /// </summary>
        internal void SetChecked(bool value) {
            if (Checked == value) {
                return;
            }
            Checked = value;
            StateHasChanged();
        }

        /// <summary>
        /// Selects this option by notifying the parent group, without awaiting the result
        /// </summary>
        public void Select() => CustomSelectGroup?.TriggerCallback(Option).SafeFireAndForget();

        /// <summary>
        /// Returns a completed task when there is no group, so a click outside a group does
        /// nothing.
        /// </summary>
        internal Task OnClick() => CustomSelectGroup?.TriggerCallback(Option) ?? Task.CompletedTask;

        /// <summary>
        /// Space, Enter and NumpadEnter select; Backspace asks the group to reset. Other keys are
        /// ignored, and a disabled option ignores all of them.
        /// </summary>
        protected internal void HandleKeyDown(KeyboardEventArgs obj) {
            if (Disabled)
                return;
            switch (obj.Key) {
                case " ":
                case "Enter":
                case "NumpadEnter":
                    Select();
                    break;
                case "Backspace":
                    CustomSelectGroup?.ResetAsync().SafeFireAndForget();
                    break;
            }
        }

        /// <summary>
        /// Registration waits for base initialization and happens only once; the group may mark
        /// this option checked during RegisterRadioAsync.
        /// </summary>
        protected override async Task OnInitializedAsync() {
            await base.OnInitializedAsync();
            if (CustomSelectGroup != null) {
                await CustomSelectGroup.RegisterRadioAsync(this);
            }
        }

        /// <summary>
        /// Removes the option from the group so the group no longer sets or selects a disposed
        /// component, and disconnects its key interceptor.
        /// </summary>
        public void Dispose() {
            CustomSelectGroup?.UnregisterRadio(this);
            if (IsJSRuntimeAvailable) {
                KeyInterceptor.Dispose();
            }
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Connects the keyboard interception on the first render
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender) {
            // Connects only once, because the label id exists only after the first render; the
            // prevent settings stop the browser's default action for these keys.
            if (firstRender) {
                await KeyInterceptor.Connect(_elementId, new KeyInterceptorOptions {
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

        protected string Classname =>
        new CssBuilder("custom-select-content mud-ripple")
            .AddClass("mud-disabled", Disabled)
            .AddClass("active", Checked)
            .AddClass("admin", IsAdminOnly)
            .AddClass(Class)
            .Build();

        /// <summary>
        /// The label holds focus and key handling, while the hidden radio input carries the click,
        /// the ARIA state and the group name.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "id", _elementId);
            builder.AddAttribute(2, "tabindex", "0");
            builder.AddAttribute(3, "class", Classname);
            builder.AddAttribute(4, "style", Style);
            builder.AddAttribute(5, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, HandleKeyDown));

            builder.OpenElement(6, "input");
            builder.AddAttribute(7, "aria-disabled", Disabled.ToString().ToLower());
            builder.AddAttribute(8, "aria-checked", Checked.ToString().ToLower());
            builder.AddAttribute(9, "name", CustomSelectGroup?.Id);
            // User attributes go before the fixed ones, so class, tabindex, role and type set
            // afterwards replace any of the same name.
            builder.AddMultipleAttributes(10, UserAttributes);
            builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
            builder.AddAttribute(12, "disabled", Disabled);
            builder.AddAttribute(13, "class", "hidden");
            builder.AddAttribute(14, "tabindex", "-1");
            builder.AddAttribute(15, "role", "radio");
            builder.AddAttribute(16, "type", "radio");
            builder.CloseElement();

            builder.AddMarkupContent(17, "\n    ");
            builder.OpenElement(18, "i");
            builder.AddAttribute(19, "class", CheckedIcon);
            builder.CloseElement();

            builder.AddMarkupContent(20, "\n    ");
            builder.OpenElement(21, "span");
            builder.AddContent(22, DisplayContent);
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
#endregion
