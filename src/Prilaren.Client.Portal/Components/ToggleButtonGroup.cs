/*
 * Renders a list of toggle switches with titles, and under each active switch that has children, a
 * set of tick boxes. Clicks flip IsActive directly on the ToggleOptionsExpanded objects in the
 * ToggleOptions list, so whoever owns that list sees the new state through the same objects, and
 * no callback is raised. Each click re-renders this component, which is what shows or hides a
 * switch's tick boxes.
 */
using Prilaren.Abstractions.Creditor.ZALVORO;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Prilaren.Client.Portal.Components;
public class ToggleButtonGroup : ComponentBase
{
  /// <summary>
  /// Items are changed in place by the click handlers, and each item's ChildToggleOptions must be
  /// non-null because it is enumerated without a check.
  /// </summary>
  [Parameter]
  public List<ToggleOptionsExpanded> ToggleOptions { get; set; } = new List<ToggleOptionsExpanded>();

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "toggle-options");
        __builder.AddAttribute(2, "b-a6mrus49dw");
        foreach (var toggleOption in ToggleOptions)
        {
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "toggle-option-container");
            __builder.AddAttribute(5, "b-a6mrus49dw");
            // <div class="toggle-option-container">
            __builder.OpenElement(6, "button");
            __builder.AddAttribute(7, "class", "toggle-button" + (toggleOption.IsActive ? " active" : ""));
            __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(8, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () =>
            {
                // Assigning to the captured loop variable changes the list's own object; the
                // callback has this component as receiver, so the component re-renders after the
                // flip.
                toggleOption.IsActive = !toggleOption.IsActive;
            }));
            __builder.AddAttribute(9, "b-a6mrus49dw");
            __builder.AddMarkupContent(10, "<div class=\"toggle-bubble\" b-a6mrus49dw></div>");
            __builder.CloseElement();
            __builder.AddMarkupContent(11, "\n            ");
            __builder.OpenElement(12, "span");
            __builder.AddAttribute(13, "b-a6mrus49dw");
            __builder.AddContent(14, toggleOption.Title);
            __builder.CloseElement();
            __builder.CloseElement();

            // @if (toggleOption.ChildToggleOptions.Any() && toggleOption.IsActive)
            if (toggleOption.ChildToggleOptions.Any() && toggleOption.IsActive)
            {
                __builder.OpenElement(15, "div");
                __builder.AddAttribute(16, "class", "toggle-expanded-section");
                __builder.AddAttribute(17, "b-a6mrus49dw");
                foreach (var childToggleOption in toggleOption.ChildToggleOptions)
                {
                    __builder.OpenElement(18, "div");
                    __builder.AddAttribute(19, "class", "tick-box-container");
                    __builder.AddAttribute(20, "b-a6mrus49dw");
                    // <div class="tick-box-container">
                    __builder.OpenElement(21, "button");
                    // A tick box is an icon-only button showing a checked or an empty square
                    // according to IsActive; its title follows in a separate span.
                    __builder.AddAttribute(22, "class", "fa-regular" + (childToggleOption.IsActive ? " fa-square-check" : " fa-square"));
                    __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(23, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () =>
                    {
                        childToggleOption.IsActive = !childToggleOption.IsActive;
                    }));
                    __builder.AddAttribute(24, "b-a6mrus49dw");
                    __builder.CloseElement();
                    __builder.AddMarkupContent(25, "\n                        ");
                    __builder.OpenElement(26, "span");
                    __builder.AddAttribute(27, "b-a6mrus49dw");
                    __builder.AddContent(28, childToggleOption.Title);
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                __builder.CloseElement();
            }
        }
        __builder.CloseElement();
    }
}
