/*
 * Lets a container reset the parent reference box's empty-state flag and re-render.
 */
using Prilaren.Abstractions.Enums;
using Prilaren.Client.Portal.Controls;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Prilaren.Client.Portal.Components.ReferenceBox;

public partial class ReferenceNotesContainer : ComponentBase
{
    [Inject]
    protected AllServices Services { get; set; }

    [CascadingParameter]
    public ReferenceBox Parent { get; set; }

    public void ClearError()
    {
        // Re-renders only when the flag was set, so repeated calls do nothing; Parent arrives as a
        // cascading value and must not be null here.
        if (Parent.IsEmpty)
        {
            Parent.IsEmpty = false;
            StateHasChanged();
        }
    }
}
