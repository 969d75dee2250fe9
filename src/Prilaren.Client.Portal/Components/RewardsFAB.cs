/*
 * Renders a floating button with a gift-card icon and passes its clicks up to the parent through
 * OnClick.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Prilaren.Client.Portal.Components;
public class RewardsFAB : ComponentBase
{
  [Parameter]
  public EventCallback OnClick { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // <button class="fab-container" @onclick="this.OnClick">
        __builder.OpenElement(0, "button");
        __builder.AddAttribute(1, "class", "fab-container");
        // Wraps the parent's callback and keeps its receiver, so the parent handles the click and
        // re-renders; when OnClick is left unset, a click does nothing.
        __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(2, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, this.OnClick));
        __builder.AddAttribute(3, "b-1ts3tqj2yg");
        __builder.AddMarkupContent(4, "<i class=\"fa-regular fa-gift-card\" b-1ts3tqj2yg></i>");
        __builder.CloseElement();
    }

}
