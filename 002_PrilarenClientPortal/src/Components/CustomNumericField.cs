namespace Prilaren.Client.Portal.Components;

/// <summary>
/// The portal's numeric field: MudBlazor's, under the portal's own name.
/// </summary>
public class CustomNumericField<T> : MudNumericField<T>
{
}
