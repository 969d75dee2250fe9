// Stand-in for Blazor.Analytics' NavigationTracker (Google Analytics page tracking, not served here):
// renders nothing; reports the current uri to IAnalytics on init and on each navigation.
// Caller: src/Prilaren.Client.Portal/App.cs (OpenComponent<NavigationTracker>).
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;

namespace Blazor.Analytics.Components;

public class NavigationTracker : ComponentBase, IDisposable
{
    [Inject] private NavigationManager Navigation { get; set; } = default!;
    [Inject] private IAnalytics Analytics { get; set; } = default!;

    protected override Task OnInitializedAsync()
    {
        Navigation.LocationChanged += OnLocationChanged;
        return Analytics.TrackNavigation(Navigation.Uri);
    }

    private void OnLocationChanged(object? sender, LocationChangedEventArgs e)
    {
        _ = Analytics.TrackNavigation(e.Location);
    }

    public void Dispose()
    {
        Navigation.LocationChanged -= OnLocationChanged;
    }
}
