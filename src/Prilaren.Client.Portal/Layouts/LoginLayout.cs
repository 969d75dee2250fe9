/*
 * Renders the routed page body inside a MudLayout and MudMainContent. The inline style fills the
 * height, pads by 6px, lays content out with flexbox and tiles a centered background image from
 * img/login.jpg.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Prilaren.Client.Portal.Layouts
{
    public class LoginLayout : LayoutComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudLayout>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(layoutBuilder =>
            {
                layoutBuilder.OpenComponent<MudMainContent>(2);
                // The embedded newlines and indentation are whitespace between declarations, which
                // CSS ignores.
                layoutBuilder.AddComponentParameter(3, "Style",
                    "height: 100%;\n" +
                    "                           padding: 6px;\n" +
                    "                           display: flex;\n" +
                    "                           background-image: url(img/login.jpg);\n" +
                    "                           background-position: center;\n" +
                    "                           background-repeat: repeat;");
                // Body is the routed page this layout wraps.
                layoutBuilder.AddAttribute(4, "ChildContent", (RenderFragment)(contentBuilder => contentBuilder.AddContent(5, Body)));
                layoutBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
