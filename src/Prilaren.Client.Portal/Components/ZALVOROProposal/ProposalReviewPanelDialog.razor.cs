/*
 * Renders a full-width MudDialog that shows a proposal's document in an iframe, with a title, a
 * close button and, when both a proposal and a response callback are supplied, buttons that pass
 * that proposal with an Accepted or Rejected response to the callback. BuildRenderTree sets up the
 * dialog and hands BuildDialogContent to MudDialog as its content fragment. Closing goes through
 * the CloseDialog callback, from the header button and, unless DisableBackdrop is set, from clicks
 * on a custom backdrop element rendered after the content.
 */
using Prilaren.Abstractions.Creditor.ZALVORO;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Prilaren.Client.Portal.Components.ZALVOROProposal;

public class ProposalReviewPanelDialog : ComponentBase
{
    /// <summary>
    /// Added as a valueless attribute to each element and also written literally into the raw
    /// markup strings, so scoped styles reach both; a change here must be repeated in those
    /// strings.
    /// </summary>
    private const string ScopeAttribute = "b-r9iu7l0ula";

    [Parameter]
    public bool IsVisible { get; set; }

    [Parameter]
    public ProposalExpandedDto? Proposal { get; set; }

    [Parameter]
    public ZALVORODocument ProposalDocument { get; set; } = new ZALVORODocument();

    [Parameter, EditorRequired]
    public required Func<Task> CloseDialog { get; set; }

    [Parameter]
    public Func<ProposalExpandedDto, ProposalResponseType, Task>? SelectProposalResponse { get; set; }

    [Parameter]
    public bool DisableBackdrop { get; set; }


    /// <summary>
    /// With DisableBackdrop true this returns a no-op, so backdrop clicks do nothing; otherwise it
    /// returns the CloseDialog callback itself.
    /// </summary>
    public Func<Task> OnBackdropClick()
    {
        if (DisableBackdrop)
        {
            return () => Task.CompletedTask;
        }

        return CloseDialog;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are constant literals so the renderer can diff the tree between
        // renders; new calls need their own unchanging numbers.
        builder.OpenComponent<MudDialog>(0);
        builder.AddComponentParameter(1, "Class", "revive-base-dialog-container");
        // BackdropClick is off so MudDialog's own backdrop does not close the dialog; backdrop
        // clicks are handled by the custom-backdrop element instead.
        builder.AddComponentParameter(2, "Options", new DialogOptions
        {
            CloseButton = false,
            FullWidth = true,
            MaxWidth = MaxWidth.ExtraLarge,
            BackdropClick = false,
            NoHeader = true
        });
        builder.AddComponentParameter(3, "Visible", IsVisible);
        // Keeps IsVisible in step when MudDialog changes its own visibility.
        builder.AddComponentParameter(4, "VisibleChanged", EventCallback.Factory.Create<bool>(this, (Action<bool>)(value =>
        {
            IsVisible = value;
        })));
        builder.AddAttribute(5, "DialogContent", (RenderFragment)BuildDialogContent);
        builder.CloseComponent();
    }

    private void BuildDialogContent(RenderTreeBuilder builder)
    {
        // The title with the proposal's name and the response buttons both need this; for example,
        // a null callback gives the "Signing Documents" title and no buttons.
        var canRespond = SelectProposalResponse != null && Proposal != null;

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "content-container");
        builder.AddAttribute(8, ScopeAttribute);

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "title");
        builder.AddAttribute(11, ScopeAttribute);

        builder.OpenElement(12, "h3");
        builder.AddAttribute(13, "style", "color: var(--mud-palette-tertiary);");
        builder.AddAttribute(14, ScopeAttribute);
        // Proposal is non-null here because canRespond requires it.
        builder.AddContent(15, canRespond ? "Documents - " + Proposal!.FullName : "Signing Documents");
        builder.CloseElement();

        builder.AddMarkupContent(16, "\n                ");

        builder.OpenElement(17, "button");
        builder.AddAttribute(18, "class", "revive-dialog-button-close");
        builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseDialog));
        builder.AddAttribute(20, ScopeAttribute);
        builder.AddMarkupContent(21, "<i class=\"fa-regular fa-circle-xmark\" b-r9iu7l0ula></i>");
        builder.CloseElement();

        builder.CloseElement();

        builder.AddMarkupContent(22, "\n\n            ");

        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "upload-container");
        builder.AddAttribute(25, ScopeAttribute);

        if (canRespond)
        {
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "page-tabs");
            builder.AddAttribute(28, ScopeAttribute);

            // The lambda reads SelectProposalResponse and Proposal when clicked, so it uses the
            // values current at that time.
            builder.OpenComponent<CustomButton>(29);
            builder.AddComponentParameter(30, "Class", "primary");
            builder.AddComponentParameter(31, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this,
                () => SelectProposalResponse!.Invoke(Proposal!, ProposalResponseType.Accepted)));
            builder.AddComponentParameter(32, "DisableRipple", true);
            builder.AddAttribute(33, "ChildContent", (RenderFragment)(content =>
            {
                content.AddMarkupContent(34, "<span b-r9iu7l0ula>Approve Proposal</span>");
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(35, "\n                        ");

            builder.OpenComponent<CustomButton>(36);
            builder.AddComponentParameter(37, "Class", "secondary");
            builder.AddComponentParameter(38, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this,
                () => SelectProposalResponse!.Invoke(Proposal!, ProposalResponseType.Rejected)));
            builder.AddComponentParameter(39, "DisableRipple", true);
            builder.AddAttribute(40, "ChildContent", (RenderFragment)(content =>
            {
                content.AddMarkupContent(41, "<span b-r9iu7l0ula>Reject Proposal</span>");
            }));
            builder.CloseComponent();

            builder.CloseElement();
        }

        // A null document or null Link gives a null src, which Blazor leaves off the element.
        builder.OpenElement(42, "iframe");
        builder.AddAttribute(43, "id", "myIFrame");
        builder.AddAttribute(44, "src", ProposalDocument?.Link);
        builder.AddAttribute(45, "loading", "lazy");
        builder.AddAttribute(46, ScopeAttribute);
        builder.CloseElement();

        // Closes the upload container and then the outer content container, so the backdrop below
        // is their sibling rather than a child.
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(47, "\n        ");

        builder.OpenElement(48, "div");
        builder.AddAttribute(49, "class", "custom-backdrop");
        // OnBackdropClick is called on each render, so a change to DisableBackdrop takes effect at
        // the next render.
        builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackdropClick()));
        builder.AddAttribute(51, ScopeAttribute);
        builder.CloseElement();
    }
}
