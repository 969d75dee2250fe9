/*
 * Wrapper component whose only parameter is the child content placed inside it.
 */
using Microsoft.AspNetCore.Components;

namespace Prilaren.Client.Portal.Components.ReferenceBox;

public partial class ReferenceButtonContainer : ComponentBase
{
    [Parameter]
    public RenderFragment ChildContent { get; set; }
}
