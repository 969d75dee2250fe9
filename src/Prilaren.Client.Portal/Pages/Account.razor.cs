/*
 * Builds an authorized account page in Blazor by writing its render tree by hand, driven by an
 * AccountViewModel exposed as BindingContext. On initialization it dispatches the account page
 * route to the Fluxor store and then loads an embedded FAQ JSON resource into the view model's FAQ
 * collection. Rendering goes from BuildRenderTree into nested render fragments: a busy overlay,
 * change-password and change-phone dialogs, a grid of details, summary and case manager cards, and
 * an FAQ section. Whether DefaultSolution is Refinance decides the grid layout and whether the FAQ
 * section appears at all. The static helpers wrap each row in a region, so several calls can share
 * one parent without their inner sequence numbers clashing.
 */
using System.Windows.Input;
using Prilaren.Abstractions;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.UI;
using Prilaren.Client.Extensions;
using Prilaren.Client.Interfaces;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Components.Page;
using Prilaren.Client.Portal.Controls;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Portal.Models.PageRouteFlux;
using Prilaren.Client.ViewModels;
using Fluxor;
using Jacko1394.Extensions;
using Jacko1394.Json;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Prilaren.Client.Portal.Pages {

    [Authorize]
    [Layout(typeof(MainLayoutRevised))]
    [Route("/account")]
    public class Account : BaseBlazorPage<AccountViewModel> {

        /// <summary>
        /// Shared by the summary rows, contact rows and the admin status row, so all UnderOver rows
        /// line up. It reverses the order of the children UnderOver renders and spreads them across
        /// the full width.
        /// </summary>
        private const string RowStyle = "flex-direction: row-reverse; width: 100%; justify-content: space-between;";
        /// <summary>
        /// Shared by both dialogs: it stacks their contents in a centered column with 12px gaps.
        /// </summary>
        private const string DialogContentStyle = "display: flex; flex-direction: column; gap: 12px; align-items: center; padding: 12px;";

        /// <summary>
        /// Used only in OnInitialized, to publish the current page route.
        /// </summary>
        [Inject] public IDispatcher Dispatcher { get; set; } = null!;
        protected override void OnInitialized() {
            // The page route is dispatched synchronously before any await, so the layout reflects
            // the account route on first render.
            Dispatcher.Dispatch(new SetPageRouteAction(Abstractions.Forms.PageRoutes.Account));
            base.OnInitialized();
        }
        /// <summary>
        /// Reads the resource named "faq" from the assembly that holds
        /// ServiceCollectionExtensionsClient and deserializes it as an array of Faq. Any exception,
        /// such as a missing resource or malformed JSON, is shown through the application service
        /// and not rethrown. The page then renders with whatever FAQs the collection already holds,
        /// and base.OnInitializedAsync still runs.
        /// </summary>
        protected override async Task OnInitializedAsync() {
            try {
                var stream = "faq".GetEmbeddedStream(typeof(ServiceCollectionExtensionsClient).Assembly);
                var data = await stream.FromJsonAsync<Faq[]>();
                // A null deserialization result becomes an empty array, so ReplaceRange is never
                // handed null.
                BindingContext.FAQs.ReplaceRange(data ?? []);
            } catch (Exception ex) {
                // app is the IApplicationService injected at the bottom of the class.
                await this.app.DisplayMessage(ex);
            }
            await base.OnInitializedAsync();
        }

        #region ⚪️ Layout

        /// <summary>
        /// Sequence numbers are fixed literals per call site because Blazor's diff matches frames
        /// between renders by them. The conditional FAQ block keeps its own numbers (17–20), so its
        /// appearing or disappearing diffs cleanly against the container before it.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            // Raw style block that moves MudBlazor bottom-center tooltips which have not flipped,
            // offsetting them beyond the usual centering translate.
            builder.AddMarkupContent(0, "<style>\n    .mud-tooltip.mud-tooltip-bottom-center:not([data-mudpopover-flip]) {\n        transform: translate(calc(-50% - 34px), calc(-50% - 24px));\n    }\n</style>");

            builder.OpenComponent<PageTitle>(1);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(title => title.AddContent(3, "Account | Contoso Lending")));
            builder.CloseComponent();

            builder.OpenComponent<MudOverlay>(4);
            builder.AddComponentParameter(5, "LightBackground", true);
            // The overlay and its Loading spinner show whenever the view model reports IsBusy.
            // Absolute confines the overlay to its positioned ancestor rather than the whole
            // viewport.
            builder.AddComponentParameter(6, "Visible", BindingContext.IsBusy);
            builder.AddComponentParameter(7, "Absolute", true);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(overlay => {
                overlay.OpenComponent<Loading>(9);
                overlay.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "appform-container");

            builder.OpenComponent<MudContainer>(12);
            builder.AddComponentParameter(13, "MaxWidth", MaxWidth.Large);
            builder.AddComponentParameter(14, "Class", "bigHeadingClip");
            builder.AddComponentParameter(15, "Style", "margin-top: 6px;");
            builder.AddAttribute(16, "ChildContent", (RenderFragment)RenderMainContent);
            builder.CloseComponent();

            // The FAQ section is left out for Refinance. RenderGridItems makes the same test to
            // widen the details card and drop the summary and case manager cards.
            if (BindingContext.Store.FormData.DefaultSolution != ReviveSuggestion.Refinance) {
                builder.OpenComponent<MudContainer>(17);
                builder.AddComponentParameter(18, "Style", "margin-top: 24px;");
                builder.AddComponentParameter(19, "MaxWidth", MaxWidth.Large);
                builder.AddAttribute(20, "ChildContent", (RenderFragment)RenderFaqs);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        private void RenderMainContent(RenderTreeBuilder builder) {
            builder.OpenComponent<MudDialog>(0);
            builder.AddComponentParameter(1, "Visible", BindingContext.ChangingPassword);
            // Writes the dialog's visibility back to the view model, so closing the dialog from
            // MudDialog itself also clears ChangingPassword. Because the callback targets this
            // page, the page re-renders afterwards.
            builder.AddComponentParameter(2, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => BindingContext.ChangingPassword = value));
            builder.AddAttribute(3, "TitleContent", (RenderFragment)(title => title.AddMarkupContent(0, "<h3 style=\"color: var(--mud-palette-secondary);\">Change Password</h3>")));
            builder.AddAttribute(4, "DialogContent", (RenderFragment)(content => {
                content.OpenElement(0, "div");
                content.AddAttribute(1, "style", DialogContentStyle);
                // Each field sits in its own region keyed by 2, 3 or 4, because RenderTextField
                // reuses inner sequences 0–5 on every call.
                RenderTextField(content, 2, "Old Password", InputType.Password, BindingContext.PasswordOld, value => BindingContext.PasswordOld = value);
                RenderTextField(content, 3, "New Password", InputType.Password, BindingContext.PasswordNew, value => BindingContext.PasswordNew = value);
                RenderTextField(content, 4, "Confirm New Password", InputType.Password, BindingContext.PasswordNewTwo, value => BindingContext.PasswordNewTwo = value);
                content.CloseElement();
            }));
            // The command is run with a null parameter. The three password values reach it only
            // through the view model properties the fields set.
            builder.AddAttribute(5, "DialogActions", (RenderFragment)(actions => RenderUpdateButton(actions, BindingContext.ChangePasswordCommand)));
            builder.CloseComponent();

            builder.OpenComponent<MudDialog>(6);
            builder.AddComponentParameter(7, "Visible", BindingContext.ChangingPhone);
            builder.AddComponentParameter(8, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => BindingContext.ChangingPhone = value));
            builder.AddAttribute(9, "TitleContent", (RenderFragment)(title => title.AddMarkupContent(0, "<h3 style=\"color: var(--mud-palette-secondary);\">Change Phone Number</h3>")));
            builder.AddAttribute(10, "DialogContent", (RenderFragment)(content => {
                content.OpenElement(0, "div");
                content.AddAttribute(1, "style", DialogContentStyle);
                content.OpenComponent<MudText>(2);
                content.AddComponentParameter(3, "Color", Color.Secondary);
                content.AddComponentParameter(4, "Typo", Typo.h5);
                // Shows the contact phone number after CleanPhoneNumberGaps has been applied,
                // above the field for the verification code.
                content.AddAttribute(5, "ChildContent", (RenderFragment)(phone => phone.AddContent(0, BindingContext.ContactDetails.Phone.CleanPhoneNumberGaps())));
                content.CloseComponent();
                // Passing null for the input type leaves MudTextField's InputType parameter unset,
                // so it keeps the component default.
                RenderTextField(content, 6, "Verification Code", null, BindingContext.PhoneCode, value => BindingContext.PhoneCode = value);
                content.CloseElement();
            }));
            builder.AddAttribute(11, "DialogActions", (RenderFragment)(actions => RenderUpdateButton(actions, BindingContext.ChangePhoneCommand)));
            builder.CloseComponent();

            // Justify.Center centers the grid items, which matters in the Refinance case where
            // only the details item remains.
            builder.OpenComponent<MudGrid>(12);
            builder.AddComponentParameter(13, "Justify", Justify.Center);
            builder.AddAttribute(14, "ChildContent", (RenderFragment)RenderGridItems);
            builder.CloseComponent();
        }

        private void RenderGridItems(RenderTreeBuilder builder) {
            // The md widths add up on a 12-column grid. Refinance gives a single details item of 8
            // columns, centered by the grid's Justify.Center. Any other solution gives three items
            // of 4 + 4 + 4 = 12, filling one row; on xs each item takes the full 12 columns and
            // they stack.
            var refinance = BindingContext.Store.FormData.DefaultSolution == ReviveSuggestion.Refinance;

            builder.OpenComponent<MudItem>(0);
            builder.AddComponentParameter(1, "xs", 12);
            builder.AddComponentParameter(2, "md", refinance ? 8 : 4);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(details => {
                details.OpenComponent<AccountDetails>(0);
                // AccountDetails receives the same view model instance, so its edits and this
                // page's dialogs share state.
                details.AddComponentParameter(1, "BindingContext", BindingContext);
                details.CloseComponent();
            }));
            builder.CloseComponent();

            // Refinance accounts get no summary card and no case manager card.
            if (refinance) {
                return;
            }

            builder.OpenComponent<MudItem>(4);
            builder.AddComponentParameter(5, "xs", 12);
            builder.AddComponentParameter(6, "md", 4);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(summary => {
                summary.AddMarkupContent(0, "<h3 style=\"color: var(--mud-palette-tertiary);\">Summary</h3>");
                summary.OpenComponent<MudCard>(1);
                summary.AddComponentParameter(2, "Style", "margin-top: 12px;");
                summary.AddComponentParameter(3, "Elevation", 5);
                summary.AddAttribute(4, "ChildContent", (RenderFragment)(card => {
                    card.OpenComponent<MudCardContent>(0);
                    card.AddAttribute(1, "ChildContent", (RenderFragment)RenderSummaryContent);
                    card.CloseComponent();
                }));
                summary.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudItem>(8);
            builder.AddComponentParameter(9, "xs", 12);
            builder.AddComponentParameter(10, "md", 4);
            builder.AddAttribute(11, "ChildContent", (RenderFragment)RenderCaseManager);
            builder.CloseComponent();
        }

        private void RenderSummaryContent(RenderTreeBuilder builder) {
            // The AFSA number and creditor return rows appear only for tenants other than
            // NewZealand; term and first payment rows appear for every tenant.
            if (BindingContext.Tenant != GarraVio.NewZealand) {
                RenderSummaryRow(builder, 0, "AFSA Assessment Number", BindingContext.Store.Summary.AFSANumber,
                    "Your government issued Debt Agreement ID number.");
                // "P2" formats a fraction as a percentage with two decimals; for example, 0.65
                // shows as 65.00% and the saving as 1 − 0.65 = 35.00%, with culture-dependent
                // spacing. When DebtPercent is null both lifted expressions yield null, and the
                // concatenation leaves only the fixed text "  (You saved )".
                var percent = BindingContext.Store.Summary.DebtPercent;
                RenderSummaryRow(builder, 1, "Accepted Creditor Return",
                    percent?.ToString("P2") + "  (You saved " + (1 - percent)?.ToString("P2") + ")",
                    "This figure shows the percentage of your Debt total that Creditors have agreed to accept as part of your Debt agreement. It doesn't change.");
            }
            RenderSummaryRow(builder, 2, "Agreement Term", BindingContext.Store.Summary.TermDisplay,
                "The length of your current agreement / arrangement.");
            RenderSummaryRow(builder, 3, "First Payment Made", BindingContext.Store.Summary.DateFirstPayment.MonthOrdinal(true),
                "When you started making payments towards your current agreement / arrangement.");

            // Only users in the "admin" role see the Status row. The AuthenticationState context
            // is not used by the fragment.
            builder.OpenComponent<AuthorizeView>(4);
            builder.AddComponentParameter(5, "Roles", "admin");
            builder.AddAttribute(6, "ChildContent", (RenderFragment<AuthenticationState>)(context => status => {
                status.OpenComponent<UnderOver>(0);
                status.AddComponentParameter(1, "Title", "Status");
                status.AddComponentParameter(2, "Icon", "fa-solid fa-info-circle");
                status.AddComponentParameter(3, "TitleColor", Color.Info);
                status.AddComponentParameter(4, "Style", RowStyle);
                status.AddComponentParameter(5, "Typo", Typo.body1);
                // The folder status description is chosen with the account's DefaultSolution
                // passed in, so the same status can read differently per solution.
                status.AddComponentParameter(6, "Value", BindingContext.Store.CurrentFolderStatus.DescriptionUI(BindingContext.Store.FormData.DefaultSolution));
                status.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderCaseManager(RenderTreeBuilder builder) {
            // The heading is always rendered. When no Consultant is set, the card beneath it is
            // skipped and the heading stands alone.
            builder.AddMarkupContent(0, "<h3 style=\"color: var(--mud-palette-tertiary);\">My Customer Success Manager</h3>");
            var caseManager = BindingContext.ContactDetails.Consultant;
            if (caseManager is null) {
                return;
            }
            builder.OpenComponent<MudCard>(1);
            builder.AddComponentParameter(2, "Style", "margin-top: 12px;");
            builder.AddComponentParameter(3, "Elevation", 5);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(card => {
                card.OpenComponent<MudCardContent>(0);
                card.AddAttribute(1, "ChildContent", (RenderFragment)(content => {
                    // The name row has no link. The email and phone rows become mailto: and tel:
                    // links, which also switches their text to the secondary color in
                    // RenderContactRow.
                    RenderContactRow(content, 0, "Full Name", caseManager.FullName, null);
                    RenderContactRow(content, 1, "Email Address", caseManager.Email, "mailto:" + caseManager.Email);
                    RenderContactRow(content, 2, "Phone Number", caseManager.Phone, "tel:" + caseManager.Phone);
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The static credit-file panel comes first, for tenants other than NewZealand only. After
        /// it, each loaded FAQ gets its own MudExpansionPanels group, so expanding one FAQ does not
        /// collapse another.
        /// </summary>
        private void RenderFaqs(RenderTreeBuilder builder) {
            builder.AddMarkupContent(0, "<h3 style=\"color: var(--mud-palette-tertiary); text-align: center;\">FAQs</h3>");

            if (BindingContext.Tenant != GarraVio.NewZealand) {
                builder.OpenComponent<MudExpansionPanels>(1);
                builder.AddComponentParameter(2, "Class", "mt-6");
                builder.AddAttribute(3, "ChildContent", (RenderFragment)(panels => {
                    panels.OpenComponent<MudExpansionPanel>(0);
                    panels.AddAttribute(1, "TitleContent", (RenderFragment)(title => RenderFaqTitle(title, "When will my Credit File be updated?")));
                    panels.AddAttribute(2, "ChildContent", (RenderFragment)(body => {
                        body.OpenComponent<MudText>(0);
                        body.AddAttribute(1, "ChildContent", (RenderFragment)(text => text.AddContent(0, "The Debt Agreement listing will remain on the credit file, until the later of:")));
                        body.CloseComponent();
                        body.OpenComponent<MudList<string>>(2);
                        body.AddAttribute(4, "ChildContent", (RenderFragment)(list => {
                            // The non-breaking space after each bullet keeps the gap between the
                            // bullet and the text from collapsing or wrapping.
                            RenderListItem(list, 0, "•\u00A0 5 years from date of acceptance");
                            RenderListItem(list, 1, "•\u00A0 2 years from date of termination");
                            RenderListItem(list, 2, "•\u00A0 Date of final payment");
                        }));
                        body.CloseComponent();
                    }));
                    panels.CloseComponent();
                }));
                builder.CloseComponent();
            }

            // Every iteration reuses sequences 4–6. Blazor then matches the repeated groups by
            // position, so reordering FAQs re-renders them rather than moving them.
            foreach (var faq in BindingContext.FAQs) {
                builder.OpenComponent<MudExpansionPanels>(4);
                builder.AddComponentParameter(5, "Class", "mt-6");
                builder.AddAttribute(6, "ChildContent", (RenderFragment)(panels => RenderFaq(panels, faq)));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Renders one collapsible panel for an FAQ. Each expand or collapse is forwarded as a bool
        /// to the view model's FAQOpened handler.
        /// </summary>
        private void RenderFaq(RenderTreeBuilder builder, Faq faq) {
            builder.OpenComponent<MudExpansionPanel>(0);
            builder.AddComponentParameter(1, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, BindingContext.FAQOpened));
            builder.AddAttribute(2, "TitleContent", (RenderFragment)(title => RenderFaqTitle(title, faq.Title)));
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(body => RenderFaqContent(body, faq)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders nothing when the FAQ or its Content is null. Entries of type "text" become a
        /// MudText paragraph. Entries of type "list" with non-null Items become a ul with one li
        /// per string. Any other type, or a list without items, is skipped. The type comparison is
        /// an exact, case-sensitive string match.
        /// </summary>
        private static void RenderFaqContent(RenderTreeBuilder builder, Faq faq) {
            var content = faq?.Content;
            if (content is null) {
                return;
            }
            foreach (var item in content) {
                if (item.Type == "text") {
                    builder.OpenComponent<MudText>(0);
                    builder.AddComponentParameter(1, "Style", "font-weight: 400;");
                    builder.AddComponentParameter(2, "Typo", Typo.body1);
                    builder.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, item.Value)));
                    builder.CloseComponent();
                } else if (item.Type == "list" && item.Items != null) {
                    builder.OpenElement(4, "ul");
                    foreach (var entry in item.Items) {
                        builder.OpenElement(5, "li");
                        builder.AddContent(6, entry);
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }
            }
        }

        /// <summary>
        /// Shared by the static credit-file panel and every loaded FAQ, so all panel titles use the
        /// h6 typography.
        /// </summary>
        private static void RenderFaqTitle(RenderTreeBuilder builder, string title) {
            builder.OpenComponent<MudText>(0);
            builder.AddComponentParameter(1, "Typo", Typo.h6);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, title)));
            builder.CloseComponent();
        }

        /// <summary>
        /// The region lets the three hard-coded list items each pass their own outer sequence while
        /// reusing inner sequence 0.
        /// </summary>
        private static void RenderListItem(RenderTreeBuilder builder, int sequence, string text) {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudListItem<string>>(0);
            builder.AddComponentParameter(1, "Text", text);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Value may be null, as with an absent AFSA number. The tip is inserted as raw markup
        /// inside an info-tooltip div, so any HTML in it is rendered as HTML; the callers here pass
        /// fixed strings.
        /// </summary>
        private static void RenderSummaryRow(RenderTreeBuilder builder, int sequence, string title, string? value, string tip) {
            builder.OpenRegion(sequence);
            builder.OpenComponent<UnderOver>(0);
            builder.AddComponentParameter(1, "Typo", Typo.body1);
            builder.AddComponentParameter(2, "Title", title);
            builder.AddComponentParameter(3, "Value", value);
            builder.AddComponentParameter(4, "TipPlacement", Placement.End);
            builder.AddComponentParameter(5, "Style", RowStyle);
            builder.AddAttribute(6, "ToolTipContent", (RenderFragment)(tooltip => tooltip.AddMarkupContent(0, "<div class=\"info-tooltip\">" + tip + "</div>")));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// When link is null the row shows plain text. Otherwise it becomes a link colored
        /// Secondary, and the value stays the displayed text.
        /// </summary>
        private static void RenderContactRow(RenderTreeBuilder builder, int sequence, string title, string? value, string? link) {
            builder.OpenRegion(sequence);
            builder.OpenComponent<UnderOver>(0);
            builder.AddComponentParameter(1, "Typo", Typo.body1);
            builder.AddComponentParameter(2, "Title", title);
            builder.AddComponentParameter(3, "Value", value);
            if (link != null) {
                builder.AddComponentParameter(4, "Link", link);
                builder.AddComponentParameter(5, "TextColor", Color.Secondary);
            }
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Binds the field two-way: the current value goes in, and edits flow back through setter.
        /// Wrapping setter in an EventCallback on this page makes the page re-render after each
        /// change, so the dialog shows the updated view-model value.
        /// </summary>
        private void RenderTextField(RenderTreeBuilder builder, int sequence, string label, InputType? inputType, string? value, Action<string> setter) {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTextField<string>>(0);
            builder.AddComponentParameter(1, "Label", label);
            builder.AddComponentParameter(2, "Variant", Variant.Outlined);
            if (inputType.HasValue) {
                builder.AddComponentParameter(3, "InputType", inputType.Value);
            }
            builder.AddComponentParameter(4, "Value", value);
            builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<string>(this, setter));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// The button runs the command synchronously with a null parameter and ignores its outcome.
        /// Any busy state or closing of the dialog has to come from the command through the view
        /// model, which the page re-reads on the re-render that follows the click.
        /// </summary>
        private void RenderUpdateButton(RenderTreeBuilder builder, ICommand command) {
            builder.OpenComponent<MudButton>(0);
            builder.AddComponentParameter(1, "Color", Color.Primary);
            builder.AddComponentParameter(2, "Variant", Variant.Filled);
            builder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => command.Execute(null)));
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Update")));
            builder.CloseComponent();
        }

        #endregion

        #region ⚪️ Services

        /// <summary>
        /// Used in OnInitializedAsync to show FAQ loading errors to the user.
        /// </summary>
        [Inject] private IApplicationService app { get; set; } = default!;

        #endregion
    }

}
