using MudBlazor;

namespace Prilaren.Client.Portal.Components.Input;

/// <summary>
/// The plain input element that CustomTextField renders when no Mask is set.
/// </summary>
public class CustomInput<T> : MudInput<T>
{
}
