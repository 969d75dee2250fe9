using Microsoft.AspNetCore.Components;
using Prilaren.Client.Portal.Services;

namespace Prilaren.Client.Portal.Components;

public partial class UpdateTrackingWrapper
{
    /// <summary>
    /// Cascaded as the whole component, so descendants read the suppression flag and id from this
    /// instance.
    /// </summary>
    [Parameter]
    public bool IsUpdateTrackingSuppressed { get; set; }
	[Parameter]
	public string UpdateTrackingId { get; set; }
    [Parameter] 
    public RenderFragment ChildContent { get; set; }

    /// <summary>
    /// What a field of the section calls when its value changes: the section's id goes to the form
    /// (Application.HandleUpdate marks the section updated, so Next Step saves it again).
    /// </summary>
    public void NotifyUpdate(EventAggregator eventAggregator)
    {
        if (!IsUpdateTrackingSuppressed && !string.IsNullOrEmpty(UpdateTrackingId))
            eventAggregator.Publish(new UpdateMessageEvent(UpdateTrackingId));
    }

    /// <summary>
    /// Sets a field's value and, when that changed it, tells the section the field is in (a field
    /// outside a section tells no one).
    /// </summary>
    public static async Task SetAndNotify<TValue>(UpdateTrackingWrapper? section, EventAggregator eventAggregator, Func<TValue> value, Func<Task> set)
    {
        var before = value();
        await set();
        if (!EqualityComparer<TValue>.Default.Equals(before, value()))
            section?.NotifyUpdate(eventAggregator);
    }
}
