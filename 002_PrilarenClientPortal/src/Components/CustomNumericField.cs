using Prilaren.Client.Portal.Services;

namespace Prilaren.Client.Portal.Components;

/// <summary>
/// The portal's numeric field: MudBlazor's, under the portal's own name, telling the form when its
/// value changes.
/// </summary>
public class CustomNumericField<T> : MudNumericField<T>
{
    [Inject]
    private EventAggregator EventAggregator { get; set; } = null!;

    [CascadingParameter]
    public UpdateTrackingWrapper? UpdateTrackingWrapper { get; set; }

    protected override async Task SetValueAsync(T value, bool updateText = true, bool force = false)
    {
        var changed = !EqualityComparer<T>.Default.Equals(Value, value);
        await base.SetValueAsync(value, updateText, force);
        if (changed)
            UpdateTrackingWrapper?.NotifyUpdate(EventAggregator);
    }
}
