/*
 * Renders a card as an outer div, with the ComponentId value as its id, wrapping an inner content
 * div. The outer div's classes start with "revive-card" and the inner div's with
 * "revive-card-content". Caller-supplied Class and ContentClass are appended to the matching div.
 */
using Prilaren.Abstractions.Content.ApplicationForm;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor.Utilities;

namespace Prilaren.Client.Portal.Components;

public class CustomCard : MudComponentBase {
    [Parameter] public ProgressAppForm ComponentId { get; set; }

    protected string Classname =>
        new CssBuilder("revive-card")
            .AddClass(Class)
            .Build();

    protected string ContentClassname =>
        new CssBuilder("revive-card-content")
            .AddClass(ContentClass)
            .Build();

    [Parameter] public string ContentClass { get; set; }

    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// The inner div is opened and closed inside the outer one, so ChildContent always sits in the
    /// content wrapper.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", ComponentId);
        builder.AddAttribute(2, "class", Classname);
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", ContentClassname);
        builder.AddContent(5, ChildContent);
        builder.CloseElement();
        builder.CloseElement();
    }
}
