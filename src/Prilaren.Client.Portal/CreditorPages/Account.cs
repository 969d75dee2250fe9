/*
 * A Blazor page, built by hand in BuildRenderTree, that shows the signed-in creditor's details, a
 * fixed contact card and a change-password dialog. Clicking the Password row runs
 * PresentPasswordCommand, which flips ChangingPassword so the next render shows the dialog. The
 * dialog's three text fields write back into the Password* properties on every edit. The Update
 * button runs ChangePassword, which validates those values, sends them through the account client
 * and shows a busy overlay through IsBusy until the call settles. All of this state lives on the
 * component instance and is read each time the tree is rebuilt.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Prilaren.Client.Portal.CreditorPages
{
    /// <summary>
    /// The comma-separated role list means a user in either role may open the page.
    /// </summary>
    [Authorize(Roles = "creditor,dwa")]
    [Route("/manageaccount")]
    [Layout(typeof(Layouts.PartnerLayout))]
    public class Account : ComponentBase
    {
        /// <summary>
        /// While true, the render shows the loading overlay; only ChangePassword sets it, and it
        /// resets it in a finally block, so a thrown call cannot leave the overlay stuck.
        /// </summary>
        private bool IsBusy { get; set; }
        /// <summary>
        /// Drives the dialog's visibility. Three things write it: the command (toggle), the
        /// dialog's own VisibleChanged, and a successful ChangePassword (close).
        /// </summary>
        private bool ChangingPassword { get; set; }
        /// <summary>
        /// Built once in the constructor and handed to the Password row; it is get-only, so the
        /// same instance is passed on every render.
        /// </summary>
        private ICommand PresentPasswordCommand { get; }

        /// <summary>
        /// These fields start empty rather than null, and ChangePassword resets them to empty after
        /// a success; dismissing the dialog by other means leaves them as typed, so reopening it
        /// shows the earlier input.
        /// </summary>
        private string PasswordOld { get; set; } = string.Empty;
        private string PasswordNew { get; set; } = string.Empty;
        private string PasswordNewTwo { get; set; } = string.Empty;

        /// <summary>
        /// The account client, the message display and the user store used below are all reached
        /// through this injected aggregate.
        /// </summary>
        [Inject]
        private Prilaren.Client.Services.AllServices services { get; set; }

        [Inject]
        private Prilaren.Client.Interfaces.IApplicationService app { get; set; }

        public Account()
        {
            // The lambda captures this component, so the command toggles the dialog on the same
            // instance that rendered the row.
            PresentPasswordCommand = new MvvmHelpers.Commands.Command(() => 
            { 
                ChangingPassword = !ChangingPassword;
                // A call that arrives through ICommand is not an EventCallback on this component,
                // so nothing re-renders it automatically; without this call the dialog would not
                // appear until some other render.
                StateHasChanged();
            });
        }

        /// <summary>
        /// Sequence numbers are hard-coded and must stay unique and unchanged for each frame,
        /// because the renderer diffs frames by them; gaps are harmless, but reusing or reordering
        /// numbers across the conditional phone block would confuse the diff.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Adds a fixed extra offset to bottom-centred tooltips unless the popover has flipped;
            // the Password row below uses bottom placement, so this is the rule that moves its
            // Edit tooltip.
            builder.AddMarkupContent(0, "<style>\n    .mud-tooltip.mud-tooltip-bottom-center:not([data-mudpopover-flip]) {\n        transform: translate(calc(-50% - 34px), calc(-50% - 24px));\n    }\n</style>\n\n");

            builder.OpenComponent<PageTitle>(1);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(title =>
            {
                title.AddContent(3, "Account | Harbor Credit Services");
            }));
            builder.CloseComponent();

            // Absolute positioning keeps the overlay within its positioned container rather than
            // the whole viewport.
            builder.OpenComponent<MudOverlay>(5);
            builder.AddComponentParameter(6, "LightBackground", true);
            // Read at render time, so the overlay appears only when a render runs after
            // ChangePassword sets IsBusy; the EventCallback from the Update button provides that
            // render once the first await yields.
            builder.AddComponentParameter(7, "Visible", IsBusy);
            builder.AddComponentParameter(8, "Absolute", true);
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(overlay =>
            {
                overlay.OpenComponent<Controls.Loading>(10);
                overlay.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudContainer>(12);
            builder.AddComponentParameter(13, "MaxWidth", MaxWidth.Large);
            builder.AddComponentParameter(14, "Style", "margin-top: 6px;");
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(container =>
            {
                // Visible and VisibleChanged together form a two-way binding: the command or a
                // successful update drives it open or closed, and the dialog reports its own
                // closing back through the callback.
                container.OpenComponent<MudDialog>(16);
                container.AddComponentParameter(17, "Visible", ChangingPassword);
                container.AddComponentParameter(18, "VisibleChanged",
                    EventCallback.Factory.Create<bool>(this, value => ChangingPassword = value));
                container.AddAttribute(19, "TitleContent", (RenderFragment)(dialogTitle =>
                {
                    dialogTitle.AddMarkupContent(20, "<h3 style=\"color: var(--mud-palette-secondary);\">Change Password</h3>");
                }));
                container.AddAttribute(21, "DialogContent", (RenderFragment)(content =>
                {
                    content.OpenElement(22, "div");
                    content.AddAttribute(23, "style", "display: flex; flex-direction: column; gap: 12px; align-items: center; padding: 12px;");

                    content.OpenComponent<MudTextField<string>>(24);
                    content.AddComponentParameter(25, "Label", "Old Password");
                    content.AddComponentParameter(26, "Variant", Variant.Outlined);
                    content.AddComponentParameter(27, "InputType", InputType.Password);
                    // Each field is a manual two-way binding: Value pushes the current string in,
                    // ValueChanged stores the edited text, and the callback's receiver re-renders
                    // this component.
                    content.AddComponentParameter(28, "Value", PasswordOld);
                    content.AddComponentParameter(29, "ValueChanged",
                        EventCallback.Factory.Create<string>(this, value => PasswordOld = value));
                    content.CloseComponent();

                    content.OpenComponent<MudTextField<string>>(31);
                    content.AddComponentParameter(32, "Label", "New Password");
                    content.AddComponentParameter(33, "Variant", Variant.Outlined);
                    content.AddComponentParameter(34, "InputType", InputType.Password);
                    content.AddComponentParameter(35, "Value", PasswordNew);
                    content.AddComponentParameter(36, "ValueChanged",
                        EventCallback.Factory.Create<string>(this, value => PasswordNew = value));
                    content.CloseComponent();

                    content.OpenComponent<MudTextField<string>>(38);
                    content.AddComponentParameter(39, "Label", "Confirm New Password");
                    content.AddComponentParameter(40, "Variant", Variant.Outlined);
                    content.AddComponentParameter(41, "InputType", InputType.Password);
                    content.AddComponentParameter(42, "Value", PasswordNewTwo);
                    content.AddComponentParameter(43, "ValueChanged",
                        EventCallback.Factory.Create<string>(this, value => PasswordNewTwo = value));
                    content.CloseComponent();

                    content.CloseElement();
                }));
                container.AddAttribute(44, "DialogActions", (RenderFragment)(actions =>
                {
                    actions.OpenComponent<MudButton>(45);
                    actions.AddComponentParameter(46, "Color", Color.Primary);
                    actions.AddComponentParameter(47, "Variant", Variant.Filled);
                    // ChangePassword returns a Task; the callback awaits it, so the component
                    // re-renders both while it is pending and after it finishes.
                    actions.AddComponentParameter(48, "OnClick",
                        EventCallback.Factory.Create<MouseEventArgs>(this, ChangePassword));
                    actions.AddAttribute(49, "ChildContent", (RenderFragment)(button =>
                    {
                        button.AddContent(50, "Update");
                    }));
                    actions.CloseComponent();
                }));
                container.CloseComponent();

                container.OpenComponent<MudGrid>(52);
                container.AddComponentParameter(53, "Justify", Justify.Center);
                container.AddAttribute(54, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(55);
                    grid.AddComponentParameter(56, "xs", 6);
                    grid.AddAttribute(57, "ChildContent", (RenderFragment)(item =>
                    {
                        item.AddMarkupContent(58, "<h3 style=\"color: var(--mud-palette-tertiary);\">My Details</h3>\n            ");
                        item.OpenComponent<MudCard>(59);
                        item.AddComponentParameter(60, "Style", "margin-top: 12px;");
                        item.AddComponentParameter(61, "Elevation", 5);
                        item.AddAttribute(62, "ChildContent", (RenderFragment)(card =>
                        {
                            card.OpenComponent<MudCardContent>(63);
                            card.AddAttribute(64, "ChildContent", (RenderFragment)(details =>
                            {
                                details.OpenComponent<Controls.UnderOver>(65);
                                details.AddComponentParameter(66, "Typo", Typo.body1);
                                details.AddComponentParameter(67, "Title", "Full Name");
                                // The null-conditional passes null to the row when the user store
                                // holds no value there, instead of throwing during render.
                                details.AddComponentParameter(68, "Value", services.Users.Store.CP?.CreditorName);
                                details.CloseComponent();

                                details.OpenComponent<Controls.UnderOver>(70);
                                details.AddComponentParameter(71, "Typo", Typo.body1);
                                details.AddComponentParameter(72, "Title", "Email Address");
                                details.AddComponentParameter(73, "Value", services.Users.Store.CP?.CreditorEmail);
                                details.AddComponentParameter(74, "Icon", "fa-solid fa-ellipsis");
                                details.CloseComponent();

                                // Only a null phone hides the row; an empty string still renders
                                // it, with whatever the cleaning helper returns for empty input.
                                string phone = services.Users.Store.CP?.CreditorPhone;
                                if (phone != null)
                                {
                                    details.OpenComponent<Controls.UnderOver>(75);
                                    details.AddComponentParameter(76, "Typo", Typo.body1);
                                    details.AddComponentParameter(77, "Title", "Phone Number");
                                    // The stored number goes through this shared helper before
                                    // display; the stored value itself is not changed.
                                    details.AddComponentParameter(78, "Value", Prilaren.Abstractions.Extensions.ModelExtensions.CleanPhoneNumberGaps(phone));
                                    details.AddComponentParameter(79, "Icon", "fa-solid fa-ellipsis");
                                    details.CloseComponent();
                                }

                                details.OpenComponent<MudDivider>(80);
                                details.CloseComponent();

                                details.OpenComponent<Controls.UnderOver>(82);
                                details.AddComponentParameter(83, "Typo", Typo.body1);
                                // Passing the command makes this row the only trigger for opening
                                // the dialog on this page.
                                details.AddComponentParameter(84, "Command", PresentPasswordCommand);
                                details.AddComponentParameter(85, "Title", "Password");
                                // A fixed mask; the real password is never loaded or shown here.
                                details.AddComponentParameter(86, "Value", "..........");
                                details.AddComponentParameter(87, "Icon", "fa-solid fa-ellipsis");
                                // The row-reverse style and bottom placement work with the style
                                // block at the top of the tree to position the Edit tooltip.
                                details.AddComponentParameter(88, "TipPlacement", Placement.Bottom);
                                details.AddComponentParameter(89, "TitleColor", Color.Secondary);
                                details.AddComponentParameter(90, "Style", "flex-direction: row-reverse; width: 100%; justify-content: space-between;");
                                details.AddAttribute(91, "ToolTipContent", (RenderFragment)(tip =>
                                {
                                    tip.AddMarkupContent(92, "<div class=\"edit-tooltip\">\n                                Edit\n                            </div>");
                                }));
                                details.CloseComponent();
                            }));
                            card.CloseComponent();
                        }));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(94);
                    grid.AddComponentParameter(95, "md", 6);
                    grid.AddAttribute(96, "ChildContent", (RenderFragment)(item =>
                    {
                        item.AddMarkupContent(97, "<h3 style=\"color: var(--mud-palette-tertiary);\">Contact Us</h3>\n            ");
                        item.OpenComponent<MudCard>(98);
                        item.AddComponentParameter(99, "Style", "margin-top: 12px;");
                        item.AddComponentParameter(100, "Elevation", 5);
                        item.AddAttribute(101, "ChildContent", (RenderFragment)(card =>
                        {
                            card.OpenComponent<MudCardContent>(102);
                            card.AddAttribute(103, "ChildContent", (RenderFragment)(contact =>
                            {
                                contact.OpenComponent<MudText>(104);
                                contact.AddComponentParameter(105, "Color", Color.Info);
                                contact.AddComponentParameter(106, "Typo", Typo.h6);
                                contact.AddAttribute(107, "ChildContent", (RenderFragment)(text =>
                                {
                                    text.AddContent(108, "Harbor Credit Services");
                                }));
                                contact.CloseComponent();

                                contact.OpenComponent<Controls.UnderOver>(110);
                                contact.AddComponentParameter(111, "Typo", Typo.body1);
                                contact.AddComponentParameter(112, "Title", "Email Address");
                                contact.AddComponentParameter(113, "Value", "partner@harborcredit.example");
                                contact.AddComponentParameter(114, "Link", "mailto:partner@harborcredit.example");
                                contact.AddComponentParameter(115, "TextColor", Color.Secondary);
                                contact.CloseComponent();

                                contact.OpenComponent<Controls.UnderOver>(117);
                                contact.AddComponentParameter(118, "Typo", Typo.body1);
                                contact.AddComponentParameter(119, "Title", "Phone Number");
                                contact.AddComponentParameter(120, "Value", "07 5550 0100");
                                contact.AddComponentParameter(121, "Link", "tel:0755500100");
                                contact.AddComponentParameter(122, "TextColor", Color.Secondary);
                                contact.CloseComponent();
                            }));
                            card.CloseComponent();
                        }));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                container.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Validates the three inputs, then sends the old and new values in a single call; on
        /// success it clears the inputs and closes the dialog, and on failure it reports the
        /// exception and leaves the dialog open with the inputs intact so the user can retry.
        /// </summary>
        private async Task ChangePassword()
        {
            // Whitespace-only input counts as blank, so a value of three spaces is rejected here
            // before any network call, and the overlay never shows.
            if(string.IsNullOrWhiteSpace(PasswordOld) ||
                string.IsNullOrWhiteSpace(PasswordNew) ||
                string.IsNullOrWhiteSpace(PasswordNewTwo))
            {
                await services.App.DisplayMessage("Password field blank.", Prilaren.Client.Models.OkayLevel.Warning);
                return;
            }

            // An ordinal, case-sensitive comparison: "Secret1" and "secret1" do not match and stop
            // here with a warning.
            if (PasswordNew != PasswordNewTwo)
            {
                await services.App.DisplayMessage("New Passwords do not match.", Prilaren.Client.Models.OkayLevel.Warning);
                return;
            }

            // Set only after validation passes, so the early returns above never need to reset it.
            IsBusy = true;

            try
            {
                // The old password is passed first and the new one second; the confirmation value
                // has already been checked equal to the new one and is not sent.
                var dto = new Prilaren.Abstractions.Dtos.LoginDto(PasswordOld, PasswordNew);
                await services.AccountClient.ChangePassword(dto);


                // Clearing happens only after the client call returns without throwing, so a
                // failed attempt keeps what the user typed.
                PasswordOld = string.Empty;
                PasswordNew = string.Empty;
                PasswordNewTwo = string.Empty;

                // Closes the dialog by writing the same state the dialog binds to; the render that
                // follows the awaited handler hides it.
                ChangingPassword = false;
                await services.App.DisplayMessage("Password successfully updated.", Prilaren.Client.Models.OkayLevel.Success);
            }
            catch (Exception ex)
            {
                // Any exception from the client call, including one from the success message,
                // lands here, and the dialog stays open.
                await services.App.DisplayMessage(ex, null, Prilaren.Client.Models.OkayLevel.Error);
            }
            finally
            {
                // Runs after both the success and the error paths, so the overlay is always
                // cleared before the final render from the button's callback.
                IsBusy = false;
            }
        }
    }
}
