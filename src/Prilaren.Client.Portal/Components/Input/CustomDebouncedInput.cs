using MudBlazor;
using Prilaren.Client.Portal.Services;

namespace Prilaren.Client.Portal.Components.Input;

/// <summary>
/// Base of CustomTextField: an input whose value follows its text after DebounceInterval.
/// </summary>
public abstract class CustomDebouncedInput<T> : MudDebouncedInput<T>
{
    [Inject]
    private EventAggregator EventAggregator { get; set; } = null!;

    [CascadingParameter]
    public UpdateTrackingWrapper? UpdateTrackingWrapper { get; set; }

    /// <summary>A changed value is told to the form.</summary>
    protected override Task SetValueAsync(T value, bool updateText = true, bool force = false) =>
        UpdateTrackingWrapper.SetAndNotify(UpdateTrackingWrapper, EventAggregator, () => Value, () => base.SetValueAsync(value, updateText, force));
}
