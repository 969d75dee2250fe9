using Prilaren.Abstractions.Dtos;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Prilaren.Client.Portal.Components;

/// <summary>
/// Written from its callers (no file held it): renders its content only while the given feature
/// flag of the signed-in user's store is on.
/// </summary>
public class FeatureFlag : ComponentBase
{
    [Inject] private AllServices Services { get; set; } = null!;

    [Parameter] public Func<ReviveFeatureFlag, bool> Flag { get; set; } = null!;

    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var features = Services.Users.Store.Features;
        if (features is not null && Flag(features))
            builder.AddContent(0, ChildContent);
    }
}
