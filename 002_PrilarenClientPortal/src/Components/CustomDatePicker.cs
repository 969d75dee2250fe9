namespace Prilaren.Client.Portal.Components;

/// <summary>
/// Written from its callers (no file held it): the portal's date picker, MudBlazor's under the
/// portal's own name, keeping the older DisableToolbar switch its callers set.
/// </summary>
public class CustomDatePicker : MudDatePicker
{
    [Parameter]
    public bool DisableToolbar
    {
        get => !ShowToolbar;
        set => ShowToolbar = !value;
    }
}
