/*
 * Extends MudBlazor's autocomplete so that each accepted value change publishes an update event
 * through the injected EventAggregator. SetValueAsync filters out unchanged values, and
 * NotifyUpdate picks the message text and publishes it.
 */
using Prilaren.Client.Portal.Services;

namespace Prilaren.Client.Portal.Components;

public class CustomAutocomplete<T> : MudAutocomplete<T> {
    [Inject]
    private EventAggregator EventAggregator { get; set; } = null!;

    /// <summary>
    /// Runs the base update and the notification only when the new value differs from the current
    /// Value by default equality, or when force is set. Re-selecting the same item therefore
    /// publishes nothing.
    /// </summary>
    protected override async Task SetValueAsync(T value, bool updateText = true, bool force = false) {
        if (!EqualityComparer<T>.Default.Equals(Value, value) || force) {
            await base.SetValueAsync(value, updateText, force);
            NotifyUpdate();
        }
    }

    [Parameter] public string UpdateMessage { get; set; } = null!;

    [CascadingParameter] public UpdateTrackingWrapper UpdateTrackingWrapper { get; set; } = null!;

    /// <summary>
    /// Nothing is published while a cascaded wrapper suppresses tracking. The message is
    /// UpdateMessage if it is non-empty, otherwise the wrapper's UpdateTrackingId. If neither is
    /// set, nothing is published.
    /// </summary>
    protected void NotifyUpdate() {
        if (UpdateTrackingWrapper?.IsUpdateTrackingSuppressed ?? false) return;
        var updateMessage = !string.IsNullOrEmpty(UpdateMessage)
            ? UpdateMessage
            : !string.IsNullOrEmpty(UpdateTrackingWrapper?.UpdateTrackingId)
                ? UpdateTrackingWrapper.UpdateTrackingId
                : null;

        if (!string.IsNullOrEmpty(updateMessage))
            EventAggregator.Publish(new UpdateMessageEvent(updateMessage));
    }
}
