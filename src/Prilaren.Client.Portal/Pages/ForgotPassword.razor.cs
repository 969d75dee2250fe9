/*
 * Renders the forgot-password page as a hand-built render tree, and switches between a plain reset
 * prompt and a first-time-login welcome when the query string marks a partner invite.
 * OnParametersSet copies any email from the query into the bound credentials before rendering.
 * BuildRenderTree lays out the title, a busy overlay and a card whose body comes from
 * RenderCardContent, which hands the form and buttons to RenderForm and RenderButtons.
 * BindingContext is the state they all share: the form model, busy flag, validator reference and
 * reset request.
 */
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Portal.Controls;
using Prilaren.Client.Portal.FormViewModels;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Portal.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using MudBlazor;

namespace Prilaren.Client.Portal.Pages
{
    [Layout(typeof(LoginLayout))]
    [Route("/forgot")]
    public class ForgotPassword : BaseBlazorPage<ForgotViewModel>
    {
        /// <summary>
        /// Filled from the `email` query parameter; null when the parameter is absent.
        /// </summary>
        [SupplyParameterFromQuery(Name = "email")]
        public string? Email { get; set; }
        
        [SupplyParameterFromQuery(Name = "utm_source")]
        public string? Source { get; set; }
        private bool IsPartnerInvite => Source == "hs_email" && !string.IsNullOrEmpty(Email);
        
        /// <summary>
        /// Runs each time parameters are set, so a query email overwrites whatever the user has
        /// typed, while a missing email leaves the current value alone; an empty `email=` is
        /// non-null and clears the field.
        /// </summary>
        protected override void OnParametersSet()
        {
            if (Email != null)
            {
                BindingContext.Credentials.Email = Email;
            }
        }

        /// <summary>
        /// Sequence numbers are literal and fixed per call site so the renderer can diff successive
        /// renders; each must stay unique within this component and unchanged between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            // The title text follows IsPartnerInvite, so invite links get a different browser tab
            // title.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title =>
            {
                title.AddContent(2, IsPartnerInvite ? "First Time Login" : "Forgot Password ");
                title.AddContent(3, " | Harbor Credit");
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudOverlay>(4);
            builder.AddComponentParameter(5, "LightBackground", true);
            // Visible is read from BindingContext.IsBusy on every render, so the loading overlay
            // shows only while the view model reports busy and the page re-renders.
            builder.AddComponentParameter(6, "Visible", BindingContext.IsBusy);
            builder.AddComponentParameter(7, "Absolute", true);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(overlay =>
            {
                overlay.OpenComponent<Loading>(9);
                overlay.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "appform-container");
            builder.OpenComponent<MudContainer>(12);
            builder.AddComponentParameter(13, "MaxWidth", MaxWidth.Small);
            builder.AddComponentParameter(14, "Style", "margin: auto;");
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(container =>
            {
                container.OpenComponent<MudCard>(16);
                container.AddComponentParameter(17, "Elevation", 25);
                container.AddComponentParameter(18, "Style", "padding: 36px 24px; border-radius: 8px; display: flex; flex-direction: column; gap: 12px;");
                // The card body is a method group converted to a RenderFragment, so
                // RenderCardContent writes into the card's own builder.
                container.AddAttribute(19, "ChildContent", (RenderFragment)RenderCardContent);
                container.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void RenderCardContent(RenderTreeBuilder card)
        {
            // Invite visitors get the welcome text and numbered instructions above the form;
            // others get only the logo, with a smaller bottom margin.
            if (IsPartnerInvite)
            {
                card.AddMarkupContent(20, "<img src=\"img/logo.png\" style=\"max-width: 45%; margin: 6px auto 20px auto;\">");
                card.AddMarkupContent(21, "<p>We are thrilled to welcome you to the Harbor Credit's Partner Portal! Your access to your customer accounts managed by us is just a few steps away.</p>");
                card.AddMarkupContent(22, "<p><strong>First-Time Login Instructions:</strong></p>");
                card.AddMarkupContent(23, "<ol><li><strong>Account Creation:</strong> Use this email address to initiate your account setup.</li>"
                    + "<li><strong>Password Setup:</strong> You will be prompted to create a secure password. Please choose a strong password that is unique to this account.</li>"
                    + "<li><strong>Portal Access:</strong> Once your password is set, you can log in to the partner portal and explore our resources, tools, and community.</li></ol>");
                card.AddMarkupContent(24, "<p>We are committed to providing you with a seamless and supportive experience. If you encounter any issues or have any questions, please don't hesitate to contact us at <a href=\"mailto:partner@harborcredit.example\">partner@harborcredit.example</a></p>");
            }
            else
            {
                card.AddMarkupContent(25, "<img src=\"img/logo.png\" style=\"max-width: 45%; margin: 6px auto;\">");
            }

            card.OpenComponent<MudText>(26);
            card.AddComponentParameter(27, "Typo", Typo.h6);
            card.AddComponentParameter(28, "Style", "margin: 12px auto;");
            card.AddAttribute(29, "ChildContent", (RenderFragment)(text => text.AddContent(30, "Email Password")));
            card.CloseComponent();

            card.OpenComponent<EditForm>(31);
            // The form model is the same Credentials object that OnParametersSet and the text
            // field write to.
            card.AddComponentParameter(32, "Model", BindingContext.Credentials);
            // The EditContext argument is ignored; RenderForm still sits inside the EditForm,
            // which cascades the context to the validator and summary.
            card.AddAttribute(33, "ChildContent", (RenderFragment<EditContext>)(context => RenderForm));
            card.CloseComponent();

            card.OpenComponent<MudButtonGroup>(34);
            card.AddComponentParameter(35, "OverrideStyles", false);
            card.AddAttribute(36, "ChildContent", (RenderFragment)RenderButtons);
            card.CloseComponent();
        }

        private void RenderForm(RenderTreeBuilder form)
        {
            form.OpenComponent<FluentValidator<ForgotPasswordValidator>>(37);
            // Stores the rendered validator instance on the view model so its code can reach it;
            // component references are assigned only after rendering, so the property is unset
            // before the first render finishes.
            form.AddComponentReferenceCapture(38, validator => BindingContext.ForgotValidator = (FluentValidator<ForgotPasswordValidator>)validator);
            form.CloseComponent();

            form.OpenComponent<MudTextField<string>>(39);
            // Immediate pushes each keystroke through ValueChanged instead of waiting for the
            // field to lose focus.
            form.AddComponentParameter(40, "Immediate", true);
            form.AddComponentParameter(41, "Adornment", Adornment.Start);
            form.AddComponentParameter(42, "AdornmentIcon", "fa-solid fa-envelope");
            form.AddComponentParameter(43, "Label", "Email Address");
            form.AddComponentParameter(44, "Variant", Variant.Outlined);
            form.AddComponentParameter(45, "HelperText", "Enter the email you use to login and we'll send you a link to change your password.");
            form.AddComponentParameter(46, "Value", BindingContext.Credentials.Email);
            // Value and ValueChanged form a manual two-way binding that writes straight into
            // Credentials.Email.
            form.AddComponentParameter(47, "ValueChanged", EventCallback.Factory.Create<string>(this, value => BindingContext.Credentials.Email = value));
            form.CloseComponent();

            form.OpenElement(48, "div");
            form.OpenComponent<MudText>(49);
            // The wrapper text is styled with the palette error colour so summary messages look
            // like field error text.
            form.AddComponentParameter(50, "Style", "font-size: .85rem; color: var(--mud-palette-error) !important; font-weight: 400; line-height: 1.66; letter-spacing: .03333em;");
            form.AddAttribute(51, "ChildContent", (RenderFragment)(summary =>
            {
                // ValidationSummary lists the messages held in the EditContext cascaded from the
                // enclosing EditForm.
                summary.OpenComponent<ValidationSummary>(52);
                summary.CloseComponent();
            }));
            form.CloseComponent();
            form.CloseElement();
        }

        private void RenderButtons(RenderTreeBuilder buttons)
        {
            buttons.OpenComponent<MudButton>(53);
            buttons.AddComponentParameter(54, "FullWidth", true);
            buttons.AddComponentParameter(55, "Color", Color.Primary);
            buttons.AddComponentParameter(56, "Variant", Variant.Filled);
            // This button sits outside the EditForm, so clicking it does not submit the form; the
            // request goes through BindingContext.RequestResetLink.
            buttons.AddComponentParameter(57, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => BindingContext.RequestResetLink()));
            buttons.AddComponentParameter(58, "Style", "font-size: medium;");
            buttons.AddAttribute(59, "ChildContent", (RenderFragment)(text => text.AddContent(60, "Send Link")));
            buttons.CloseComponent();

            buttons.OpenComponent<MudButton>(61);
            buttons.AddComponentParameter(62, "FullWidth", true);
            buttons.AddComponentParameter(63, "Variant", Variant.Filled);
            // A relative Href, so this button navigates to the login route instead of raising a
            // click handler.
            buttons.AddComponentParameter(64, "Href", "login");
            buttons.AddAttribute(65, "ChildContent", (RenderFragment)(text => text.AddContent(66, "Back to Login")));
            buttons.CloseComponent();
        }
    }
}
