using MudBlazor;

namespace Prilaren.Client.Portal.Components.Base;

/// <summary>
/// The label, helper, counter and error frame around a CustomTextField's input.
/// </summary>
public class CustomInputControl : MudInputControl
{
    /// <summary>
    /// The current text of the framed input, as passed by CustomTextField.
    /// </summary>
    [Parameter]
    public string? Text { get; set; }
}
