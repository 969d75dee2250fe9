using MudBlazor;

namespace Prilaren.Client.Portal.Components.Input;

/// <summary>
/// Base of CustomTextField: an input whose value follows its text after DebounceInterval.
/// </summary>
public abstract class CustomDebouncedInput<T> : MudDebouncedInput<T>
{
}
