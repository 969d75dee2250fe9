using Prilaren.Client.Portal.Services;

namespace Prilaren.Client.Portal.Components;

/// <summary>
/// Written from its callers (no file held it): the portal's date picker, MudBlazor's under the
/// portal's own name, keeping the older DisableToolbar switch its callers set and telling the form
/// when its date changes.
/// </summary>
public class CustomDatePicker : MudDatePicker
{
    [Inject]
    private EventAggregator EventAggregator { get; set; } = null!;

    [CascadingParameter]
    public UpdateTrackingWrapper? UpdateTrackingWrapper { get; set; }

    [Parameter]
    public bool DisableToolbar
    {
        get => !ShowToolbar;
        set => ShowToolbar = !value;
    }

    /// <summary>A picked date.</summary>
    protected override Task SubmitAsync() =>
        UpdateTrackingWrapper.SetAndNotify(UpdateTrackingWrapper, EventAggregator, () => Date, base.SubmitAsync);

    /// <summary>A typed date.</summary>
    protected override Task StringValueChangedAsync(string value) =>
        UpdateTrackingWrapper.SetAndNotify(UpdateTrackingWrapper, EventAggregator, () => Date, () => base.StringValueChangedAsync(value));
}
