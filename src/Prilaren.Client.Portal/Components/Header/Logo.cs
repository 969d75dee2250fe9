using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

namespace Prilaren.Client.Portal.Components.Header;

/// <summary>
/// The portal's logo; builds other than production show the tertiary logo so they are told apart.
/// </summary>
public class Logo : ComponentBase
{
    [Parameter] public IWebAssemblyHostEnvironment? Host { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "img");
        builder.AddAttribute(1, "class", "logo");
        builder.AddAttribute(2, "src", Host is null || Host.IsProduction() ? "img/logo.png" : "img/logo-tertiary.png");
        builder.AddAttribute(3, "alt", "Logo");
        builder.CloseElement();
    }
}
