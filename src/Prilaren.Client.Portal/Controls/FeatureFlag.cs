using Microsoft.AspNetCore.Components.Rendering;
using Prilaren.Abstractions.Dtos;

namespace Prilaren.Client.Portal.Controls;

/// <summary>
/// Renders its content only while the feature that Flag picks from the store's feature flags is
/// on. With OnDisabledNavigateToFallback, a page behind a switched-off feature sends the user on to
/// their role's landing page instead.
/// </summary>
public class FeatureFlag : ComponentBase
{
    [Inject]
    private AllServices services { get; set; } = null!;

    [Parameter]
    public Func<ReviveFeatureFlag, bool> Flag { get; set; } = _ => false;

    [Parameter]
    public bool OnDisabledNavigateToFallback { get; set; }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    private bool IsOn => Flag(services.Users.Store.Features ?? new ReviveFeatureFlag());

    protected override Task OnParametersSetAsync() =>
        !IsOn && OnDisabledNavigateToFallback ? services.Users.PageNavigation() : Task.CompletedTask;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (IsOn)
        {
            builder.AddContent(0, ChildContent);
        }
    }
}
