/*
 * Renders one empty span with the classes loader plus Class, default Secondary, and adds the scope
 * attribute so its isolated styles apply.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Prilaren.Client.Portal.Components;

public class LoadingDots : ComponentBase
{
    [Parameter] public string Class { get; set; } = "Secondary";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", "loader " + Class);
        builder.AddAttribute(2, "b-v4470j1e88");
        builder.CloseElement();
    }
}
