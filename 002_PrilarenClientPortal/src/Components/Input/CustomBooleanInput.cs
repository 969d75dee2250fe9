using MudBlazor;

namespace Prilaren.Client.Portal.Components.Input;

/// <summary>
/// Base of CustomMultiSelectOption: a form value of T held as a checked, unchecked or undecided
/// state (BoolValue).
/// </summary>
public class CustomBooleanInput<T> : MudBooleanInput<T>
{
}
