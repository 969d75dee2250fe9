/*
 * Shows one applicant's letter-of-authority PDF in an iframe inside a MudDialog. The iframe's
 * address comes from the letter's PDF link. Closing is left to the caller: the header button
 * always invokes the required CloseDialog delegate, and the custom backdrop invokes it only when
 * DisableBackdrop is false. The parent passes IsVisible in, and the dialog's VisibleChanged
 * updates only this component's copy.
 */
using System;
using System.Threading.Tasks;
using Prilaren.Abstractions.Dtos.LettersOfAuthority;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Prilaren.Client.Portal.Components;

public class LoaPDFViewer : ComponentBase
{
    /// <summary>
    /// Scope attribute for this component's isolated CSS, added to each element it builds.
    /// </summary>
    private const string ScopeId = "b-wi4r4210ce";

    [Parameter] public LoaDto Loa { get; set; } = new LoaDto();
    
    [Parameter] public bool IsAdmin { get; set; }

    [Parameter]
    public bool IsVisible { get; set; }

    [Parameter] public required Func<Task> CloseDialog { get; set; }

    [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }

    public bool DisableBackdrop { get; set; }

    /// <summary>
    /// Returns a delegate that completes at once and does nothing when DisableBackdrop is set, and
    /// CloseDialog otherwise. It is called while the tree is built, so a change to DisableBackdrop
    /// takes effect at the next render.
    /// </summary>
    public Func<Task> OnBackdropClick()
    {
        if (DisableBackdrop)
        {
            return () => Task.CompletedTask;
        }
        else
        {
            return CloseDialog;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddComponentParameter(1, "Class", "revive-base-dialog-container");
        // BackdropClick is off, so MudDialog does not close itself on a backdrop click. Such
        // clicks reach only the custom backdrop div below.
        builder.AddComponentParameter(2, "Options", new DialogOptions
        {
            CloseButton = false,
            FullWidth = true,
            MaxWidth = MaxWidth.ExtraLarge,
            BackdropClick = false,
            NoHeader = true
        });
        builder.AddComponentParameter(3, "Visible", IsVisible);
        // Updates only the local IsVisible; IsVisibleChanged is not raised here.
        builder.AddComponentParameter(4, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => IsVisible = value));
        builder.AddAttribute(5, "DialogContent", (RenderFragment)BuildDialogContent);
        builder.CloseComponent();
    }

    private void BuildDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "content-container");
        builder.AddAttribute(8, ScopeId);

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "title");
        builder.AddAttribute(11, ScopeId);
        builder.OpenElement(12, "h3");
        builder.AddAttribute(13, "style", "color: var(--mud-palette-tertiary);");
        builder.AddAttribute(14, ScopeId);
        builder.AddContent(15, "Letter of Authority - ");
        builder.AddContent(16, Loa.FirstName);
        builder.AddContent(17, " ");
        builder.AddContent(18, Loa.LastName);
        builder.CloseElement();
        builder.OpenElement(20, "button");
        builder.AddAttribute(21, "class", "revive-dialog-button-close");
        builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseDialog));
        builder.AddAttribute(23, ScopeId);
        builder.AddMarkupContent(24, $"<i class=\"fa-regular fa-circle-xmark\" {ScopeId}></i>");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "upload-container");
        builder.AddAttribute(28, ScopeId);
        // With no PDF, the container renders empty instead of holding a blank iframe.
        if (Loa.LoaPDF is not null)
        {
            builder.OpenElement(29, "iframe");
            builder.AddAttribute(30, "id", "myIFrame");
            builder.AddAttribute(31, "src", Loa.LoaPDF.GetLink(false));
            builder.AddAttribute(32, "width", "100%");
            builder.AddAttribute(33, "height", "100%");
            builder.AddAttribute(34, "style", "display: block;");
            builder.AddAttribute(35, "loading", "lazy");
            builder.AddAttribute(36, ScopeId);
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "custom-backdrop");
        // The handler is chosen here at render time, as OnBackdropClick describes.
        builder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackdropClick()));
        builder.AddAttribute(41, ScopeId);
        builder.CloseElement();
    }
}
