/*
 * Renders a styled button by writing the render tree by hand. When Href is set it emits an anchor,
 * and otherwise a button element wired to the base class's click handler and form type. The
 * Classname property composes the CSS classes for both shapes. ComponentEnumExtensions turns the
 * ButtonType enum into the HTML type attribute text.
 */
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor.Utilities;

namespace Prilaren.Client.Portal.Components;

public class CustomButton : CustomBaseButton {
    /// <summary>
    /// Always starts from "revive-button". For example, Disabled=true with ripple and shadow left
    /// enabled and Class="wide" gives "revive-button disabled mud-ripple box-shadow wide".
    /// </summary>
    protected string Classname =>
        new CssBuilder("revive-button")
            .AddClass("disabled", Disabled)
            .AddClass("mud-ripple", !DisableRipple)
            .AddClass("box-shadow", !DisableBoxShadow)
            .AddClass(Class)
            .Build();

    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Sequence numbers must stay constant for each call site so Blazor's diff can match frames
    /// between renders. The link branch uses 0–10 and the button branch 11–22, so the two shapes
    /// never share a number.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        if (!string.IsNullOrEmpty(Href)) {
            // The link form adds no onclick callback and no UserAttributes. Clicking it follows
            // href and target like a plain anchor.
            builder.OpenElement(0, "a");
            builder.AddAttribute(1, "class", Classname);
            builder.AddAttribute(2, "style", Style);
            builder.AddAttribute(3, "href", Href);
            builder.AddAttribute(4, "target", Target);
            builder.AddAttribute(5, "rel", GetRel());
            builder.AddAttribute(6, "disabled", GetDisabledState());
            builder.AddAttribute(7, "title", Title);
            // The same marker attribute is placed on the element and on the inner outline div, so
            // style rules keyed to it reach both.
            builder.AddAttribute(8, "b-4z8p4l5n9t");
            builder.AddContent(9, ChildContent);
            builder.AddMarkupContent(10, "\n        <div class=\"button-outline\" b-4z8p4l5n9t></div>");
            builder.CloseElement();
            return;
        }

        builder.OpenElement(11, "button");
        builder.AddAttribute(12, "class", Classname);
        builder.AddAttribute(13, "style", Style);
        // User attributes are splatted before the explicit onclick, type, rel, disabled and title
        // entries that follow them.
        builder.AddMultipleAttributes(14, UserAttributes);
        builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickHandler));
        builder.AddAttribute(16, "type", ButtonType.GetDescription());
        builder.AddAttribute(17, "rel", GetRel());
        builder.AddAttribute(18, "disabled", GetDisabledState());
        builder.AddAttribute(19, "title", Title);
        builder.AddAttribute(20, "b-4z8p4l5n9t");
        builder.AddContent(21, ChildContent);
        builder.AddMarkupContent(22, "\n        <div class=\"button-outline\" b-4z8p4l5n9t></div>");
        builder.CloseElement();
    }
}

public static class ComponentEnumExtensions {
    /// <summary>
    /// Any value outside the three named members falls back to "button", so a form is never
    /// submitted by accident.
    /// </summary>
    public static string GetDescription(this ButtonType type) =>
        type switch {
            ButtonType.Button => "button",
            ButtonType.Submit => "submit",
            ButtonType.Reset => "reset",
            _ => "button"
        };
}
