/*
 * Shows a modal table of one applicant's debts that still have a balance. From it the user can
 * send a letter of authority for one debt, or for all of them in one batch, through the
 * letters-of-authority client. BuildRenderTree wraps BuildDialogContent in a MudDialog, and
 * BuildDialogContent calls BuildDebtRow once for each row. Each row's send button has a busy flag
 * in ButtonStates, and the send-all button uses SendAll. The send methods set the flag before the
 * remote call and clear it afterwards, and OnParametersSet must seed a row's flag before that row
 * renders. Visibility is two-way bound to the parent through IsVisible and IsVisibleChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prilaren.Abstractions.Constants;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Dtos.LettersOfAuthority;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Extensions.Compliance;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using Prilaren.Client.Portal.Pages;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;
using ProtoBuf.Grpc;

namespace Prilaren.Client.Portal.Components;

public class LoaDialogue : ComponentBase
{
    /// <summary>
    /// Added as an empty attribute to every element this component builds, so the component's
    /// scoped CSS, which targets this attribute, also applies to hand-built markup.
    /// </summary>
    private const string ScopeId = "b-rd33c2wvvv";
    /// <summary>
    /// Icon markup appended after a button label. The leading space separates it from the text, and
    /// it is inserted as raw markup, not escaped.
    /// </summary>
    private const string SendIcon = " <i class=\"fa-solid fa-paper-plane-top\"></i>";

    [CascadingParameter] public Application Application { get; set; } = new Application();

    /// <summary>
    /// Busy flag for each debt Id. It is true while that row's single send is in flight, which
    /// swaps the button label for LoadingDots and makes repeat clicks return early.
    /// </summary>
    private Dictionary<Guid, bool> ButtonStates = new Dictionary<Guid, bool>();

    [Inject] public AllServices AllServices { get; set; } = null!;

    private bool _isVisible;
    [Parameter] public bool IsBusy { get; set; }
    public bool DisableBackdrop { get; set; }

    [Parameter]
    public bool IsVisible
    {
        get { return _isVisible; }
        // Re-renders only on a real change, so writing the same value again from the parent or
        // from the dialog's VisibleChanged does nothing.
        set
        {
            if (_isVisible != value)
            {
                _isVisible = value;
                StateHasChanged();
            }
        }
    }

    [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }
    [Parameter] public IEnumerable<ILoa> Debts { get; set; } = null!;

    private bool SendAll { get; set; }

    /// <summary>
    /// Closes from inside the dialog, through the header icon or the custom backdrop. It writes the
    /// field directly instead of using the setter, re-renders, then reports false through
    /// IsVisibleChanged so a parent bound to IsVisible sees the change.
    /// </summary>
    public void CloseDialog()
    {
        _isVisible = false;
        StateHasChanged();
        IsVisibleChanged.InvokeAsync(false);
    }

    protected override void OnParametersSet()
    {
        if (Debts != null)
            foreach (var d in Debts)
            {
                // TryAdd keeps an existing entry, so a row whose send is still running stays busy
                // when new parameters arrive, and only unseen debts start at false. BuildDebtRow
                // reads the flag with the indexer, so every rendered debt needs this entry.
                ButtonStates.TryAdd(d.Id, false);
            }
    }

    /// <summary>
    /// Sends the letter for a single row. On success the debt is marked sent with Pending status,
    /// and its button label becomes Resend.
    /// </summary>
    public async Task SendLoa(ILoa loa)
    {
        try
        {
            // There is no await between this check and the set below, so two clicks handled on the
            // renderer's context cannot both pass.
            if (ButtonStates[loa.Id]) return;
            ButtonStates[loa.Id] = true;
            await Application.Services.LettersOfAuthorityClient.SendLoa(new SendLoaRequest()
            {
                DebtGuid = loa.Id,
                Tenant = AllServices.Users.Store.Tenant!,
                IsSecured = loa.DebtType == DebtType.Secured
            });
            // The status is only updated after the request returns. If it throws, the catch below
            // clears the flag so that row can be clicked again.
            loa.LoaSent = true;
            loa.LoaStatus = LoaStatus.Pending;
            ButtonStates[loa.Id] = false;

            StateHasChanged();
        }
        catch (Exception e)
        {
            Application.Services.Logger.LogError(e, "Send Loa Email Error");
            // Logged and the row's busy flag cleared so the button works again.
            ButtonStates[loa.Id] = false;
            StateHasChanged();
        }
    }

    public async Task SendAllLoa(IEnumerable<ILoa> debts)
    {
        if (SendAll) return;

        SendAll = true;
        var req = new SendAllLoaRequests()
        {
            LoaRequests = new List<SendLoaRequest>()
        };
        foreach (var debt in debts)
        {
            // Uses the same filter as the rendered table. For example, balances of 150, 0 and -20
            // give a batch of one request.
            if (debt is
                {
                    AmountOwing: > 0
                })
            {
                req.LoaRequests.Add(new SendLoaRequest()
                {
                    DebtGuid = debt.Id,
                    IsSecured = debt.DebtType==DebtType.Secured,
                    Tenant = AllServices.Users.Store.Tenant!
                });
            }
        }

        // Nothing to send: clear the flag and skip the remote call.
        if (req.LoaRequests?.Count == 0)
        {
            SendAll = false;
            return;
        }

        try
        {
            await Application.Services.LettersOfAuthorityClient.SendAllLoa(req);
        }
        catch (Exception e)
        {
            Application.Services.Logger.LogError(e, "Send All Loa Email Error");
            SendAll = false;
            StateHasChanged();
            return;
        }
        // Every debt passed in is marked, including any left out of the batch for having no
        // balance.
        foreach (var debt in debts)
        {
            debt.LoaSent = true;
            debt.LoaStatus = LoaStatus.Pending;
        }

        // If the call throws, the catch above clears the flag instead.
        SendAll = false;

        StateHasChanged();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Each builder call's sequence number identifies its source position for Blazor's diffing,
        // so a given call site must keep its number. MudDialog's own backdrop click is enabled
        // here, alongside the custom backdrop div.
        builder.OpenComponent<MudDialog>(0);
        builder.AddComponentParameter(1, "Class", "revive-base-dialog-container");
        builder.AddComponentParameter(2, "Options", new DialogOptions
        {
            CloseButton = false,
            FullWidth = true,
            MaxWidth = MaxWidth.ExtraLarge,
            BackdropClick = true,
            NoHeader = true
        });
        builder.AddComponentParameter(3, "Visible", IsVisible);
        // Writes back through the IsVisible setter only; unlike CloseDialog, this path does not
        // raise IsVisibleChanged.
        builder.AddComponentParameter(4, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => IsVisible = value));
        builder.AddAttribute(5, "DialogContent", (RenderFragment)BuildDialogContent);
        builder.CloseComponent();
    }

    private void BuildDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "dialogue-container");
        builder.AddAttribute(8, ScopeId);

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "heading-container");
        builder.AddAttribute(11, ScopeId);
        builder.OpenElement(12, "h3");
        builder.AddAttribute(13, ScopeId);
        builder.AddContent(14, "Send Letters of Authority - ");
        builder.AddContent(15, Application.FormData.FirstName);
        builder.AddContent(16, " ");
        builder.AddContent(17, Application.FormData.LastName);
        builder.CloseElement();
        builder.OpenElement(19, "i");
        builder.AddAttribute(20, "class", "fa-regular fa-circle-xmark");
        builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseDialog));
        builder.AddAttribute(22, ScopeId);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "content-container");
        builder.AddAttribute(26, ScopeId);
        builder.OpenElement(27, "table");
        builder.AddAttribute(28, ScopeId);
        // The header cells are one static markup block, so the scope attribute is written into the
        // string itself.
        builder.AddMarkupContent(29,
            $"<thead {ScopeId}><td {ScopeId}>Creditor Name</td>" +
            $"<td {ScopeId}>Account Number</td>" +
            $"<td {ScopeId}>Debt Amount</td>" +
            $"<td {ScopeId}>Status</td>" +
            $"<td {ScopeId}>LOA</td></thead>");

        // Only debts with a positive balance get a row, matching the filter that SendAllLoa uses
        // for its batch.
        foreach (var debt in Debts.Where(x => x.AmountOwing > 0))
        {
            BuildDebtRow(builder, debt);
        }

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(65, "div");
        builder.AddAttribute(66, "class", "button-container");
        builder.AddAttribute(67, ScopeId);

        builder.OpenComponent<CustomButton>(68);
        builder.AddComponentParameter(69, "Class", "primary");
        builder.AddComponentParameter(70, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Application.OpenLoaPDFViewer()));
        builder.AddAttribute(71, "ChildContent", (RenderFragment)(content =>
            content.AddMarkupContent(72, $"<i class=\"fa-duotone fa-file\" {ScopeId}></i> View LOA")));
        builder.CloseComponent();

        builder.OpenComponent<CustomButton>(74);
        builder.AddComponentParameter(75, "Class", "tertiary");
        builder.AddComponentParameter(76, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SendAllLoa(Debts)));
        builder.AddAttribute(77, "ChildContent", (RenderFragment)(content =>
        {
            // While a send-all is in flight the label becomes LoadingDots. The handler's first
            // await lets Blazor re-render, so the dots show before the call returns.
            if (SendAll)
            {
                content.OpenComponent<LoadingDots>(78);
                content.CloseComponent();
            }
            else
            {
                content.AddContent(79, new MarkupString("Send All LOA" + SendIcon));
            }
        }));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(81, "div");
        builder.AddAttribute(82, "class", "custom-backdrop");
        builder.AddAttribute(83, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseDialog));
        builder.AddAttribute(84, ScopeId);
        builder.CloseElement();
    }

    private void BuildDebtRow(RenderTreeBuilder builder, ILoa debt)
    {
        builder.OpenElement(30, "tr");
        builder.AddAttribute(31, ScopeId);

        builder.OpenElement(32, "td");
        builder.AddAttribute(33, "title", debt.CreditorName);
        builder.AddAttribute(34, ScopeId);
        builder.AddContent(35, debt.CreditorName);
        builder.CloseElement();

        builder.OpenElement(37, "td");
        builder.AddAttribute(38, "title", debt.AccountNumber);
        builder.AddAttribute(39, "class", "text-highlight");
        builder.AddAttribute(40, ScopeId);
        builder.AddContent(41, debt.AccountNumber);
        builder.CloseElement();

        builder.OpenElement(43, "td");
        builder.AddAttribute(44, "class", "currency");
        builder.AddAttribute(45, ScopeId);
        builder.AddContent(46, debt.AmountOwing.ToStringCurrency("", "C2"));
        builder.CloseElement();

        builder.OpenElement(48, "td");
        // The raw status value serves as the tooltip, while the cell shows the HTML from
        // GetLoaStatusHtml as unescaped markup.
        builder.AddAttribute(49, "title", debt.LoaStatus);
        builder.AddAttribute(50, ScopeId);
        builder.AddContent(51, new MarkupString(debt.LoaStatus.GetLoaStatusHtml()));
        builder.CloseElement();

        builder.OpenElement(53, "td");
        builder.AddAttribute(54, ScopeId);
        // The checks run in order and the first match wins: no creditor contact id shows Invalid
        // Creditor, HasLoa returning false shows Missing, and a null account number shows No
        // Account #. Only a debt that passes all three gets a send button.
        if (debt.CreditorCntId == null)
        {
            builder.AddMarkupContent(55, $"<span {ScopeId}>Invalid Creditor</span>");
        }
        else if (!LoaExtensions.HasLoa())
        {
            builder.AddMarkupContent(56, $"<span {ScopeId}>Missing</span>");
        }
        else if (debt.AccountNumber == null)
        {
            builder.AddMarkupContent(57, $"<span {ScopeId}>No Account #</span>");
        }
        else
        {
            builder.OpenComponent<CustomButton>(58);
            builder.AddComponentParameter(59, "Class", "tertiary");
            builder.AddComponentParameter(60, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SendLoa(debt)));
            builder.AddAttribute(61, "ChildContent", (RenderFragment)(content =>
            {
                // This is read when the button content renders. Its entry was seeded in
                // OnParametersSet.
                if (ButtonStates[debt.Id])
                {
                    content.OpenComponent<LoadingDots>(62);
                    content.CloseComponent();
                }
                else
                {
                    // For example, a debt with LoaSent false reads Send LOA, and once SendLoa or
                    // SendAllLoa sets LoaSent the same row reads Resend.
                    content.AddContent(63, new MarkupString((debt.LoaSent ? "Resend" : "Send LOA") + SendIcon));
                }
            }));
            builder.CloseComponent();
        }
        builder.CloseElement();

        builder.CloseElement();
    }
}
