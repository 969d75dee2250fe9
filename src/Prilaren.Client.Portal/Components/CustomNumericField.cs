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

    protected override Task SetValueAsync(T value, bool updateText = true, bool force = false) =>
        UpdateTrackingWrapper.SetAndNotify(UpdateTrackingWrapper, EventAggregator, () => Value, () => base.SetValueAsync(value, updateText, force));
}
