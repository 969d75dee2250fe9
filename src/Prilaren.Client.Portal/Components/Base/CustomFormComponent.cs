using MudBlazor;
using Prilaren.Client.Portal.Services;

namespace Prilaren.Client.Portal.Components.Base;

/// <summary>
/// Base of the portal's own form controls (CustomSelectGroup, CustomRadioGroup): MudBlazor's form
/// component, with the value converter supplied by the subclass.
/// </summary>
public abstract class CustomFormComponent<T, U> : MudFormComponent<T, U>
{
    protected CustomFormComponent(MudBlazor.Converter<T, U> converter) : base(converter)
    {
    }

    [Inject]
    private EventAggregator EventAggregator { get; set; } = null!;

    [CascadingParameter]
    public UpdateTrackingWrapper? UpdateTrackingWrapper { get; set; }

    /// <summary>An option the user picked: the form hears that the section changed.</summary>
    protected void NotifyUpdate() => UpdateTrackingWrapper?.NotifyUpdate(EventAggregator);
}
