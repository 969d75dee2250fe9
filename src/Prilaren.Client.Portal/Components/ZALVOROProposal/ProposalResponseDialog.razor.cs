/*
 * Shows a modal dialog in which a user either accepts or rejects a hardship proposal, built by
 * hand as a Blazor render tree instead of Razor markup. The Status parameter picks the accept or
 * reject layout. Both layouts bind their inputs straight to the shared Proposal object. Their
 * buttons route through Submit, which blocks re-entry with IsBusy, runs the validator captured
 * from the rendered form, and then hands the proposal and the chosen response to the parent's
 * UpdateStatus callback.
 */
using System.Linq.Expressions;
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Client.Portal.Controls;
using Prilaren.Client.Portal.FormViewModels;

namespace Prilaren.Client.Portal.Components.ZALVOROProposal;

public class ProposalResponseDialog : ComponentBase
{
    /// <summary>
    /// Valueless attribute stamped on every element this component emits, so that stylesheet rules
    /// keyed on it match; because the tree is built by hand, each element must receive it
    /// explicitly.
    /// </summary>
    private const string ScopeAttribute = "b-n9gphbrq6q";

    /// <summary>
    /// True while a submission is in progress; it drives the loading overlay and disables every
    /// button.
    /// </summary>
    private bool IsBusy { get; set; }
    
    /// <summary>
    /// An offer of zero or less counts as a moratorium: payment fields are hidden and accept-side
    /// validation is skipped.
    /// </summary>
    private bool IsMoratorium => Proposal.OfferAmount <= decimal.Zero;

    [Parameter] public bool ShowDialog { get; set; }
    
    [Parameter] public ProposalResponseType Status { get; set; }

    [Parameter]
    public ProposalExpandedDto Proposal { get; set; } = new();
    
    /// <summary>
    /// Receives the edited proposal and the chosen response; Submit awaits it, so the busy state
    /// lasts until it completes.
    /// </summary>
    [Parameter] public required Func<ProposalExpandedDto, ProposalResponseType, Task> UpdateStatus { get; set; }

    /// <summary>
    /// Used both by the header close button and, unless DisableBackdrop is set, by clicks on the
    /// custom backdrop.
    /// </summary>
    [Parameter] public required Func<Task> CloseDialog { get; set; }
    
    /// <summary>
    /// Runs when a response button is clicked. Because the handler is created through EventCallback
    /// with this component as receiver, Blazor re-renders when the task yields and again when it
    /// completes, so the overlay and disabled buttons show during the await.
    /// </summary>
    private async Task Submit(ProposalResponseType type)
    {
        // Drops a second click while an earlier submission is still awaiting UpdateStatus.
        if (IsBusy)
        {
            return;
        }

        try
        {
            IsBusy = true;

            // Validation returns true when submission must be blocked, not when the input is
            // valid.
            if (Validation(type))
            {
                return;
            }

            await UpdateStatus.Invoke(Proposal, type);
        }
        finally
        {
            // Runs on early return and on exceptions as well, so a failed validation or a throwing
            // callback never leaves the dialog locked.
            IsBusy = false;
        }
    }

    /// <summary>
    /// Accept on a moratorium always passes, as does any response other than Accepted or Rejected
    /// (such as IncorrectCustomer). For example, OfferAmount 0 with Accepted gives !true &amp;&amp;
    /// ... = false, so nothing is blocked.
    /// </summary>
    private bool Validation(ProposalResponseType type)
    {
        return type switch
        {
            ProposalResponseType.Accepted => !IsMoratorium && !AcceptValidator.Validate(),
            ProposalResponseType.Rejected => !RejectedValidator.Validate(),
            _ => false
        };
    }
    
    
    /// <summary>
    /// Each default instance is replaced by the reference captured when the matching EditForm
    /// renders; only the validator for the current Status is ever rendered and captured.
    /// </summary>
    public FluentValidator<AcceptedProposalValidator> AcceptValidator { get; set; } = new();
    public FluentValidator<RejectedProposalValidator> RejectedValidator { get; set; } = new();

    public bool DisableBackdrop { get; set; }

    /// <summary>
    /// Evaluated at render time, so a change to DisableBackdrop takes effect on the next render.
    /// When it is set, clicks produce a completed no-op task instead of closing.
    /// </summary>
    public Func<Task> OnBackdropClick()
    {
        if (DisableBackdrop)
        {
            return () => Task.CompletedTask;
        }

        return CloseDialog;
    }

    /// <summary>
    /// Any Status other than Accepted or Rejected renders nothing. The two region sequence numbers
    /// differ, so the diff treats the two dialogs as separate code locations.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Status == ProposalResponseType.Accepted)
        {
            BuildDialog(builder, 0, BuildAcceptContent);
            return;
        }

        if (Status == ProposalResponseType.Rejected)
        {
            BuildDialog(builder, 1, BuildRejectContent);
        }
    }

    /// <summary>
    /// Wraps the given content in a MudDialog with a busy overlay and a custom backdrop. The region
    /// gives the inner sequence numbers their own range starting at 0.
    /// </summary>
    private void BuildDialog(RenderTreeBuilder builder, int sequence, RenderFragment content)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudDialog>(0);
        builder.AddComponentParameter(1, "Class", "revive-base-dialog-container");
        // The built-in backdrop click and header are turned off; closing is handled by the custom
        // backdrop div and the header button instead.
        builder.AddComponentParameter(2, "Options", new DialogOptions
        {
            CloseButton = false,
            FullWidth = true,
            MaxWidth = MaxWidth.ExtraLarge,
            BackdropClick = false,
            NoHeader = true
        });
        builder.AddComponentParameter(3, "Visible", ShowDialog);
        // Two-way binding: the dialog writing Visible back updates the local ShowDialog value.
        builder.AddComponentParameter(4, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => ShowDialog = value));
        builder.AddComponentParameter(5, "DialogContent", (RenderFragment)(dialog =>
        {
            dialog.OpenComponent<MudOverlay>(0);
            dialog.AddComponentParameter(1, "DarkBackground", true);
            // The absolute overlay covers only the dialog and is shown for as long as IsBusy is
            // true.
            dialog.AddComponentParameter(2, "Visible", IsBusy);
            dialog.AddComponentParameter(3, "Absolute", true);
            dialog.AddComponentParameter(4, "ChildContent", (RenderFragment)(overlay =>
            {
                overlay.OpenComponent<Loading>(0);
                overlay.CloseComponent();
            }));
            dialog.CloseComponent();

            dialog.OpenElement(5, "div");
            dialog.AddAttribute(6, "class", "content-container");
            dialog.AddAttribute(7, ScopeAttribute);
            dialog.AddContent(8, content);
            dialog.CloseElement();

            dialog.OpenElement(9, "div");
            dialog.AddAttribute(10, "class", "custom-backdrop");
            // The handler is resolved now through OnBackdropClick, so it reflects DisableBackdrop
            // as of this render.
            dialog.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackdropClick()));
            dialog.AddAttribute(12, ScopeAttribute);
            dialog.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// The whole accept layout, header included, sits inside an EditForm over Proposal; the
    /// EditContext argument is ignored.
    /// </summary>
    private void BuildAcceptContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<EditForm>(0);
        builder.AddComponentParameter(1, "Model", Proposal);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment<EditContext>)(_ => form =>
        {
            form.OpenComponent<FluentValidator<AcceptedProposalValidator>>(0);
            // Stores the rendered validator instance so Submit can call Validate on the same one
            // the form uses.
            form.AddComponentReferenceCapture(1, reference => AcceptValidator = (FluentValidator<AcceptedProposalValidator>)reference);
            form.CloseComponent();

            form.OpenElement(2, "div");
            form.AddAttribute(3, "class", "zalvoro-dialog-container");
            form.AddAttribute(4, ScopeAttribute);
            BuildHeader(form, 5, "Accept Proposal - ");

            form.OpenElement(6, "div");
            form.AddAttribute(7, "class", "zalvoro-dialog-content");
            form.AddAttribute(8, ScopeAttribute);
            form.AddMarkupContent(9, $"<span {ScopeAttribute}>Please confirm acceptance of the customer’s hardship proposal and the below details:</span>");

            form.OpenElement(10, "div");
            form.AddAttribute(11, "class", "display-table");
            form.AddAttribute(12, ScopeAttribute);

            BuildField(form, 13, "medium", "Debt Balance:",
                CurrencyField(() => Proposal.UnsecuredDebt, Proposal.UnsecuredDebt, value => Proposal.UnsecuredDebt = value));
            BuildField(form, 14, "medium", "Proposal Amount:",
                CurrencyField(() => Proposal.OfferAmount, Proposal.OfferAmount, value => Proposal.OfferAmount = value));
            BuildField(form, 15, "small", "Term:",
                TextField(() => Proposal.Term, Proposal.Term, value => Proposal.Term = value, ("ReadOnly", true)));
            BuildField(form, 16, "small", "Commencement Date:", CommencementDateField);

            // Payment fields appear only for a non-moratorium offer. Within them, BPay shows
            // biller code and CRN, Bank shows four account fields, and any other method shows
            // none. Picking a radio option sets PaymentMethod and re-renders, which swaps the
            // field set.
            if (!IsMoratorium)
            {
                BuildField(form, 17, "large", "Payment Method:", PaymentMethodField);

                // The branches use distinct sequence numbers (18–19 versus 20–23) so the diff can
                // tell the field sets apart when the method changes.
                if (Proposal.PaymentDetails.PaymentMethod == AccountType.BPay)
                {
                    BuildField(form, 18, "medium", "Biller Code", BillerCodeField);
                    BuildField(form, 19, "medium", "Reference Number (CRN)",
                        TextField(() => Proposal.PaymentDetails.CrnReferenceNumber, Proposal.PaymentDetails.CrnReferenceNumber,
                            value => Proposal.PaymentDetails.CrnReferenceNumber = value));
                }
                else if (Proposal.PaymentDetails.PaymentMethod == AccountType.Bank)
                {
                    BuildField(form, 20, "large", "Account Name",
                        TextField(() => Proposal.PaymentDetails.AccountName, Proposal.PaymentDetails.AccountName,
                            value => Proposal.PaymentDetails.AccountName = value));
                    BuildField(form, 21, "large", "Bank Name",
                        TextField(() => Proposal.PaymentDetails.BankName, Proposal.PaymentDetails.BankName,
                            value => Proposal.PaymentDetails.BankName = value));
                    BuildField(form, 22, "medium", "BSB",
                        TextField(() => Proposal.PaymentDetails.BSB, Proposal.PaymentDetails.BSB,
                            value => Proposal.PaymentDetails.BSB = value, ("MaxLength", 6)));
                    BuildField(form, 23, "medium", "Account Number",
                        TextField(() => Proposal.PaymentDetails.AccountNumber, Proposal.PaymentDetails.AccountNumber,
                            value => Proposal.PaymentDetails.AccountNumber = value));
                }
            }

            form.CloseElement();

            // Placed after display-table is closed but still inside the content and container divs
            // closed just below.
            form.AddContent(24, Button("primary", ProposalResponseType.Accepted, "Confirm Details"));
            form.CloseElement();
            form.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Unlike the accept layout, the header here sits outside the EditForm, and only the
    /// explanation field and buttons are inside it.
    /// </summary>
    private void BuildRejectContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "zalvoro-dialog-container");
        builder.AddAttribute(2, ScopeAttribute);
        BuildHeader(builder, 3, "Reject Proposal - ");

        builder.OpenComponent<EditForm>(4);
        builder.AddComponentParameter(5, "Model", Proposal);
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment<EditContext>)(_ => form =>
        {
            form.OpenComponent<FluentValidator<RejectedProposalValidator>>(0);
            form.AddComponentReferenceCapture(1, reference => RejectedValidator = (FluentValidator<RejectedProposalValidator>)reference);
            form.CloseComponent();

            form.OpenElement(2, "div");
            form.AddAttribute(3, "class", "zalvoro-dialog-content");
            form.AddAttribute(4, ScopeAttribute);
            form.AddMarkupContent(5, $"<span {ScopeAttribute}>Please provide us with the reason why you are rejecting this financial hardship proposal.</span>");

            form.OpenElement(6, "div");
            form.AddAttribute(7, "class", "display-table");
            form.AddAttribute(8, ScopeAttribute);

            BuildField(form, 9, "large", "Explanation: (max: 250 words)",
                TextField(() => Proposal.RejectedReason, Proposal.RejectedReason, value => Proposal.RejectedReason = value, ("Lines", 3)));
            // A null label makes BuildField skip the label span, leaving only the button.
            // IncorrectCustomer reaches the default arm in Validation, so it submits without
            // running the reject validator.
            BuildField(form, 10, "medium", null, Button("secondary", ProposalResponseType.IncorrectCustomer, "Incorrect Customer"));
            BuildField(form, 11, "medium", null, Button("primary", ProposalResponseType.Rejected, "Reject Proposal"));

            form.CloseElement();
            form.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Title and the proposal's FullName are added as adjacent text, e.g. "Reject Proposal - "
    /// followed by the name. The close button calls CloseDialog directly, regardless of
    /// DisableBackdrop.
    /// </summary>
    private void BuildHeader(RenderTreeBuilder builder, int sequence, string title)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "zalvoro-dialog-header");
        builder.AddAttribute(2, ScopeAttribute);

        builder.OpenElement(3, "h3");
        builder.AddAttribute(4, "style", "color: var(--mud-palette-tertiary);");
        builder.AddAttribute(5, ScopeAttribute);
        builder.AddContent(6, title);
        builder.AddContent(7, Proposal.FullName);
        builder.CloseElement();

        builder.OpenElement(8, "button");
        builder.AddAttribute(9, "class", "revive-dialog-button-close");
        builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseDialog));
        builder.AddAttribute(11, ScopeAttribute);
        builder.AddMarkupContent(12, $"<i class=\"fa-regular fa-circle-xmark\" {ScopeAttribute}></i>");
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// The size string becomes the wrapper's CSS class ("small", "medium", "large").
    /// </summary>
    private static void BuildField(RenderTreeBuilder builder, int sequence, string size, string? label, RenderFragment input)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", size);
        builder.AddAttribute(2, ScopeAttribute);
        if (label is not null)
        {
            // The label is inserted as raw markup, not as encoded text.
            builder.AddMarkupContent(3, $"<span {ScopeAttribute}>{label}</span>");
        }
        builder.AddContent(4, input);
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders a read-only dollar-formatted (N2) numeric input. The expression feeds For, while
    /// value and setValue supply the current value and write-back.
    /// </summary>
    private RenderFragment CurrencyField(Expression<Func<decimal>> field, decimal value, Action<decimal> setValue) => builder =>
    {
        builder.OpenComponent<CustomNumericField<decimal>>(0);
        builder.AddComponentParameter(1, "For", field);
        builder.AddComponentParameter(2, "Immediate", false);
        builder.AddComponentParameter(3, "Format", "N2");
        builder.AddComponentParameter(4, "HideSpinButtons", true);
        builder.AddComponentParameter(5, "Variant", Variant.Outlined);
        builder.AddComponentParameter(6, "Adornment", Adornment.Start);
        builder.AddComponentParameter(7, "AdornmentIcon", "fa-solid fa-dollar-sign");
        builder.AddComponentParameter(8, "AdornmentColor", Color.Info);
        builder.AddComponentParameter(9, "Placeholder", "0.00");
        builder.AddComponentParameter(10, "ReadOnly", true);
        builder.AddComponentParameter(11, "Value", value);
        builder.AddComponentParameter(12, "ValueChanged", EventCallback.Factory.Create<decimal>(this, setValue));
        builder.CloseComponent();
    };

    /// <summary>
    /// Generic text input. Each extra (name, value) pair, such as ("MaxLength", 6) or ("Lines", 3),
    /// is passed through as a component parameter of that name.
    /// </summary>
    private RenderFragment TextField<T>(Expression<Func<T>> field, T value, Action<T> setValue, params (string Name, object Value)[] options) => builder =>
    {
        builder.OpenComponent<CustomTextField<T>>(0);
        builder.AddComponentParameter(1, "For", field);
        foreach (var (name, option) in options)
        {
            builder.AddComponentParameter(2, name, option);
        }
        builder.AddComponentParameter(3, "Value", value);
        builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<T>(this, setValue));
        builder.CloseComponent();
    };

    /// <summary>
    /// Date input that is editable through a dd/MM/yyyy mask but flagged ReadOnly. MaxDate is
    /// DateTime.Today, read again on every render, so future dates are excluded.
    /// </summary>
    private RenderFragment CommencementDateField => builder =>
    {
        builder.OpenComponent<CustomDatePicker>(0);
        builder.AddComponentParameter(1, "For", (Expression<Func<DateTime?>>)(() => Proposal.CommencementDate));
        builder.AddComponentParameter(2, "DateFormat", "dd/MM/yyyy");
        builder.AddComponentParameter(3, "Color", Color.Info);
        builder.AddComponentParameter(4, "OpenTo", OpenTo.Month);
        builder.AddComponentParameter(5, "Variant", Variant.Outlined);
        builder.AddComponentParameter(6, "Editable", true);
        builder.AddComponentParameter(7, "MaxDate", (DateTime?)DateTime.Today);
        builder.AddComponentParameter(8, "Mask", (IMask)new DateMask("dd/MM/yyyy", 'y', 'M', 'd'));
        builder.AddComponentParameter(9, "Placeholder", "dd/mm/yyyy");
        builder.AddComponentParameter(10, "ReadOnly", true);
        builder.AddComponentParameter(11, "Date", Proposal.CommencementDate);
        builder.AddComponentParameter(12, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, value => Proposal.CommencementDate = value));
        builder.CloseComponent();
    };

    /// <summary>
    /// The radio group's selection writes back to PaymentDetails.PaymentMethod. The
    /// ValidationMessage after it shows errors recorded against that same property path.
    /// </summary>
    private RenderFragment PaymentMethodField => builder =>
    {
        builder.OpenComponent<CustomRadioGroup<AccountType>>(0);
        builder.AddComponentParameter(1, "For", (Expression<Func<AccountType>>)(() => Proposal.PaymentDetails.PaymentMethod));
        builder.AddComponentParameter(2, "SelectedOption", Proposal.PaymentDetails.PaymentMethod);
        builder.AddComponentParameter(3, "SelectedOptionChanged", EventCallback.Factory.Create<AccountType>(this, value => Proposal.PaymentDetails.PaymentMethod = value));
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(options =>
        {
            BuildRadio(options, 0, AccountType.Bank, "Direct Deposit");
            BuildRadio(options, 1, AccountType.BPay, "BPay");
        }));
        builder.CloseComponent();

        builder.OpenComponent<ValidationMessage<AccountType>>(5);
        builder.AddComponentParameter(6, "For", (Expression<Func<AccountType>>)(() => Proposal.PaymentDetails.PaymentMethod));
        builder.CloseComponent();
    };

    /// <summary>
    /// Each radio gets its own region so both can use sequence numbers starting at 0 inside one
    /// ChildContent.
    /// </summary>
    private static void BuildRadio(RenderTreeBuilder builder, int sequence, AccountType option, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<CustomRadio<AccountType>>(0);
        builder.AddComponentParameter(1, "Option", option);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Nullable integer input with no adornment, bound to PaymentDetails.BillerCode and shown only
    /// for BPay.
    /// </summary>
    private RenderFragment BillerCodeField => builder =>
    {
        builder.OpenComponent<CustomNumericField<int?>>(0);
        builder.AddComponentParameter(1, "For", (Expression<Func<int?>>)(() => Proposal.PaymentDetails.BillerCode));
        builder.AddComponentParameter(2, "Immediate", false);
        builder.AddComponentParameter(3, "HideSpinButtons", true);
        builder.AddComponentParameter(4, "Variant", Variant.Outlined);
        builder.AddComponentParameter(5, "Adornment", Adornment.None);
        builder.AddComponentParameter(6, "Value", Proposal.PaymentDetails.BillerCode);
        builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => Proposal.PaymentDetails.BillerCode = value));
        builder.CloseComponent();
    };

    /// <summary>
    /// Every response button is disabled while IsBusy and passes its fixed response type to Submit.
    /// </summary>
    private RenderFragment Button(string cssClass, ProposalResponseType type, string text) => builder =>
    {
        builder.OpenComponent<CustomButton>(0);
        builder.AddComponentParameter(1, "Disabled", IsBusy);
        builder.AddComponentParameter(2, "Class", cssClass);
        // The lambda returns Submit's task, so EventCallback awaits it and re-renders this
        // component around it.
        builder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Submit(type)));
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
    };
}
