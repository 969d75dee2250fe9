using MudBlazor;
using Prilaren.Client.Portal.Services;

namespace Prilaren.Client.Portal.Components.Input;

/// <summary>
/// Base of CustomMultiSelectOption: a form value of T held as a checked, unchecked or undecided
/// state (BoolValue).
/// </summary>
public class CustomBooleanInput<T> : MudBooleanInput<T>
{
    [Inject]
    private EventAggregator EventAggregator { get; set; } = null!;

    [CascadingParameter]
    public UpdateTrackingWrapper? UpdateTrackingWrapper { get; set; }

    /// <summary>The state the user set (CustomMultiSelectOption); a change is told to the form.</summary>
    protected new Task SetBoolValueAsync(bool? value, bool? markAsTouched = null) =>
        UpdateTrackingWrapper.SetAndNotify(UpdateTrackingWrapper, EventAggregator, () => BoolValue, () => base.SetBoolValueAsync(value, markAsTouched));
}
