using MvvmHelpers;
using MvvmHelpers.Commands;

namespace Prilaren.Client.ViewModels;

/// <summary>
/// A view model that sets itself up asynchronously. The page that binds it awaits InitSetup before
/// its first render, and may be re-rendered from the view model through RunStateHasChanged.
/// </summary>
public abstract class BaseAsyncOnCreateViewModel : BaseViewModel
{
    public Command? RunStateHasChanged { get; set; }

    /// <summary>
    /// Completed until a derived view model starts its setup.
    /// </summary>
    public Task InitSetup { get; protected set; } = Task.CompletedTask;
}
