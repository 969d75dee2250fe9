namespace Prilaren.Client.Portal.Components;

/// <summary>
/// Base of CustomButton: MudBlazor's button behaviour (Href, Target, ButtonType, Disabled, OnClick,
/// GetRel, GetDisabledState, OnClickHandler) plus the switches and tooltip CustomButton renders.
/// </summary>
public abstract class CustomBaseButton : MudBaseButton
{
    /// <summary>
    /// If true, the ripple class is left off.
    /// </summary>
    [Parameter]
    public bool DisableRipple { get; set; }

    /// <summary>
    /// If true, the box-shadow class is left off.
    /// </summary>
    [Parameter]
    public bool DisableBoxShadow { get; set; }

    /// <summary>
    /// Rendered as the element's title attribute.
    /// </summary>
    [Parameter]
    public string? Title { get; set; }
}
