using Microsoft.AspNetCore.Components;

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
}
