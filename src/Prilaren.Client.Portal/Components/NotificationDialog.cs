using Microsoft.AspNetCore.Components.Rendering;

namespace Prilaren.Client.Portal.Components;

/// <summary>
/// A dialog that tells the user something and has one button to close it. Content may hold markup,
/// such as a mailto link.
/// </summary>
public class NotificationDialog : ComponentBase
{
    [CascadingParameter]
    public MudDialogInstance DialogRef { get; set; } = null!;

    [Parameter] public string? Title { get; set; }

    [Parameter] public string? Content { get; set; }

    [Parameter] public string? CloseText { get; set; }

    [Parameter] public EventCallback? OnClose { get; set; }

    /// <summary>
    /// The dialog closes before OnClose runs, so the callback sees it already dismissed, and an
    /// exception from the callback still leaves it closed.
    /// </summary>
    private async Task Close()
    {
        DialogRef.Close(DialogResult.Ok(true));
        if (OnClose is { } onClose)
        {
            await onClose.InvokeAsync();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddComponentParameter(1, "Class", "custom-confirmation-dialog");
        builder.AddComponentParameter(2, "DialogContent", (RenderFragment)(content =>
        {
            // Sequence numbers 0 and 1 stay fixed whether or not the title renders, so the render
            // diff keeps matching the paragraph.
            if (Title != null)
            {
                content.AddMarkupContent(0, $"<h3>{System.Net.WebUtility.HtmlEncode(Title)}</h3>");
            }
            // pre-line keeps the line breaks in Content while collapsing runs of spaces.
            content.AddMarkupContent(1, $"<p style=\"white-space: pre-line;\">{Content}</p>");
        }));
        builder.AddComponentParameter(3, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(0);
            actions.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
            actions.AddComponentParameter(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, CloseText ?? "Close")));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
