/*
 * Runs the phone-verification step of account setup: the user enters a six-digit code and accepts
 * the identity-check terms, or switches to entering a new phone number. The page is a view over
 * SetupTwoFactorViewModel. OnParametersSetAsync runs its RefreshCommand, rendering reads Store,
 * IsBusy and the input properties from it, and every button and key handler calls back into it.
 * IsChangePhoneNo selects which of the two bodies is built. The Change Phone Number link sets it,
 * and the page then re-renders into the phone form. The Authorize attribute limits access to the
 * debtor and setup-login roles.
 */
using Blazored.LocalStorage;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Forms;
using Prilaren.Client.Portal.FormViewModels;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Services;
using Prilaren.Client.ViewModels;
using MudBlazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Prilaren.Abstractions.Web;
using Prilaren.Abstractions.Extensions;

namespace Prilaren.Client.Portal.FormPages
{
    [Route("/setup-login")]
    [Authorize(Roles = "debtor,setup-login")]
    [Layout(typeof(LoginLayout))]
    public class SetupTwoFactor : BaseBlazorPage<SetupTwoFactorViewModel>
    {
        [Inject] private IWebAssemblyHostEnvironment env { get; set; } = default!;
        /// <summary>
        /// Holds the main logo by default and is replaced in OnInitialized outside production; the
        /// img element reads it on each render.
        /// </summary>
        private string Logo { get; set; } = "img/logo.png";

        /// <summary>
        /// Sequence numbers are hard-coded and unique across both branches of the IsChangePhoneNo
        /// switch, which lets Blazor's diff tell the two bodies apart. New ones must stay unique
        /// and follow source order.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var store = BindingContext.Store;
            const string hintStyle = "color: var(--mud-palette-secondary); text-align: center; font-size: 14px; font-weight: 400";

            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Create Account | Harbor Lending")));
            builder.CloseComponent();

            builder.OpenComponent<MudOverlay>(3);
            builder.AddComponentParameter(4, "LightBackground", true);
            // The overlay covers the page with the Loading control while the view model reports
            // IsBusy, and this is re-evaluated on every render.
            builder.AddComponentParameter(5, "Visible", BindingContext.IsBusy);
            builder.AddComponentParameter(6, "Absolute", true);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(overlay =>
            {
                overlay.OpenComponent<Controls.Loading>(8);
                overlay.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "set-password-container");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "set-password");

            builder.OpenElement(13, "img");
            builder.AddAttribute(14, "src", Logo);
            builder.CloseElement();

            builder.OpenElement(15, "h3");
            builder.AddContent(16, "Welcome ");
            builder.OpenElement(17, "label");
            builder.AddAttribute(18, "style", "text-decoration: underline; color: inherit");
            // Uses the contact's FirstName() and falls back to FormData.FirstName only when there
            // is no Contact.
            builder.AddContent(19, store.Contact != null ? store.Contact.FirstName() : store.FormData.FirstName);
            builder.CloseElement();
            // The email suffix appears only while CredentialsSetup still has its default value and
            // a Contact exists. Any other setup value, such as the MfAInviteRecorded value the
            // invite page writes, leaves just the name.
            builder.AddContent(20, store.CredentialsSetup == default && store.Contact != null
                ? " (" + store.Contact.Email + ")"
                : string.Empty);
            builder.CloseElement();

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "two-factor-authentication");

            if (BindingContext.IsChangePhoneNo)
            {
                var phone = store.Contact?.Phone;

                builder.OpenElement(23, "p");
                builder.AddAttribute(24, "style", hintStyle);
                builder.AddContent(25, "To verify your identity we require you to enter the authentication code we have sent to your phone ");
                // A null phone gives the word number. A value of exactly 10 characters is masked
                // to "ending in ..." plus its last two characters from Substring(8). Any other
                // length is shown whole in parentheses.
                builder.AddContent(26, phone == null
                    ? "number"
                    : phone.Length == 10 ? "ending in ..." + phone.Substring(8) : "number (" + phone + ")");
                builder.AddContent(27, ".");
                builder.CloseElement();

                builder.OpenComponent<MudDivider>(28);
                builder.AddComponentParameter(29, "Style", "margin: 14px 0px;");
                builder.CloseComponent();

                builder.AddMarkupContent(30, "<h3>Change Phone Number</h3>");

                // ValueChanged writes each edit straight into ChangePhoneNumber, so the view model
                // holds the typed text until Confirm calls UpdatePhoneNumber.
                builder.OpenComponent<MudTextField<string>>(31);
                builder.AddComponentParameter(32, "Variant", Variant.Outlined);
                builder.AddComponentParameter(33, "Label", "Enter Phone Number");
                builder.AddComponentParameter(34, "Value", BindingContext.ChangePhoneNumber);
                builder.AddComponentParameter(35, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { BindingContext.ChangePhoneNumber = value; }));
                builder.CloseComponent();

                builder.OpenComponent<MudButton>(36);
                builder.AddComponentParameter(37, "Variant", Variant.Filled);
                builder.AddComponentParameter(38, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => BindingContext.UpdatePhoneNumber()));
                builder.AddAttribute(39, "ChildContent", (RenderFragment)(button => button.AddContent(40, "Confirm")));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(41, "p");
                builder.AddAttribute(42, "style", hintStyle);
                builder.AddContent(43, "To verify your identity we require you to enter the authentication code we have sent to your phone number");
                // An empty or missing phone ends the sentence with a period. Otherwise the number
                // goes through CleanPhoneNumberGaps and is shown in parentheses, and the
                // IsNullOrEmpty check ensures Contact is non-null in that branch.
                builder.AddContent(44, string.IsNullOrEmpty(store.Contact?.Phone)
                    ? "."
                    : " (" + ModelExtensions.CleanPhoneNumberGaps(store.Contact.Phone) + ").");
                builder.CloseElement();

                builder.OpenComponent<MudDivider>(45);
                builder.AddComponentParameter(46, "Style", "margin: 14px 0px;");
                builder.CloseComponent();

                builder.AddMarkupContent(47, "<h3>2-Step Verification</h3>");

                // Immediate pushes every keystroke into TwoFactorCode instead of waiting for blur,
                // so the Verify button's Disabled state updates as the user types. MaxLength caps
                // input at six characters, and OnKeyDown lets Enter submit.
                builder.OpenComponent<MudNumericField<string>>(48);
                builder.AddComponentParameter(49, "HideSpinButtons", true);
                builder.AddComponentParameter(50, "MaxLength", 6);
                builder.AddComponentParameter(51, "OnKeyDown", EventCallback.Factory.Create<KeyboardEventArgs>(this, Enter));
                builder.AddComponentParameter(52, "Immediate", true);
                builder.AddComponentParameter(53, "Variant", Variant.Outlined);
                builder.AddComponentParameter(54, "Label", "Enter 6 Digit Code");
                builder.AddComponentParameter(55, "Value", BindingContext.TwoFactorCode);
                builder.AddComponentParameter(56, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { BindingContext.TwoFactorCode = value; }));
                builder.CloseComponent();

                builder.OpenComponent<MudCheckBox<bool>>(57);
                builder.AddComponentParameter(58, "Value", BindingContext.AcceptedIdSharingTerms);
                builder.AddComponentParameter(59, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => { BindingContext.AcceptedIdSharingTerms = value; }));
                builder.AddAttribute(60, "ChildContent", (RenderFragment)(terms => terms.AddContent(61, "I confirm that I am authorised to provide the personal details presented and I consent to my information being checked with the document issuer or official record holder via third party systems for the purpose of confirming my identity.")));
                builder.CloseComponent();

                builder.OpenComponent<MudButton>(62);
                // IsTermsOrCodeInvalid is evaluated on every render, so the button follows both
                // the checkbox and the code field.
                builder.AddComponentParameter(63, "Disabled", BindingContext.IsTermsOrCodeInvalid());
                builder.AddComponentParameter(64, "Variant", Variant.Filled);
                builder.AddComponentParameter(65, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, BindingContext.FinishTwoFA));
                builder.AddAttribute(66, "ChildContent", (RenderFragment)(button => button.AddContent(67, "Verify")));
                builder.CloseComponent();

                builder.OpenComponent<MudText>(68);
                builder.AddComponentParameter(69, "Style", "color: var(--mud-palette-secondary); text-align: start; margin: 0px auto; font-size: 14px; font-weight: 400");
                builder.AddAttribute(70, "ChildContent", (RenderFragment)(text => text.AddContent(71, "Having Trouble?")));
                builder.CloseComponent();

                builder.OpenElement(72, "div");
                builder.AddAttribute(73, "class", "options-bar-container");

                builder.OpenElement(74, "a");
                builder.AddAttribute(75, "href", "javascript:void(0);");
                // The javascript:void(0) href keeps the anchor from navigating. The callback only
                // sets IsChangePhoneNo, and the re-render that EventCallback triggers swaps in the
                // phone form.
                builder.AddAttribute(76, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { BindingContext.IsChangePhoneNo = true; }));
                builder.AddContent(77, "Change Phone Number");
                builder.CloseElement();

                builder.AddMarkupContent(78, "<div></div>");

                builder.OpenElement(79, "a");
                builder.AddAttribute(80, "href", "javascript:void(0);");
                // Asks the view model's StartTwoFA for a new code without leaving the page.
                builder.AddAttribute(81, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BindingContext.StartTwoFA));
                builder.AddContent(82, "Send Another Code");
                builder.CloseElement();

                builder.CloseElement();
            }

            // These three calls close, in order, the two-factor-authentication div, the
            // set-password div and the set-password-container div opened above.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            // Runs once before the first render, so any environment other than Production starts
            // with the tertiary logo.
            if (!env.IsProduction())
            {
                Logo = "img/logo-tertiary.png";
            }
        }

        protected override async Task OnParametersSetAsync()
        {
            //calls RefreshCommand on the SetupTwoFactorViewModel
            await BindingContext.RefreshCommand.ExecuteAsync();

            // The base call runs only after the refresh completes, so anything it does sees the
            // refreshed view model.
            await base.OnParametersSetAsync();
        }

        /// <summary>
        /// All keys other than Enter are ignored. Enter calls the same FinishTwoFA as the Verify
        /// button.
        /// </summary>
        private async Task Enter(KeyboardEventArgs e)
        {
            if (e.Key == "Enter")
            {
                await BindingContext.FinishTwoFA();
            }
        }
    }
}
