using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Services;
using MvvmHelpers.Commands;
using MvvmHelpers.Interfaces;

namespace Prilaren.Client.ViewModels;

/// <summary>
/// Base of the portal's view models: the shared services, the user's store and tenant, and a
/// Reload that the page runs through RefreshCommand.
/// </summary>
public abstract class BaseReviveViewModel : BaseAsyncOnCreateViewModel
{
    protected readonly AllServices _services;

    public ReviveDataStoreDto Store => _services.Users.Store;

    public GarraVio Tenant => Store.Tenant;

    public IAsyncCommand RefreshCommand { get; }

    protected BaseReviveViewModel(AllServices services)
    {
        _services = services;
        RefreshCommand = new AsyncCommand(Refresh);
    }

    protected abstract Task Reload();

    public Task Refresh() => Reload();

    /// <summary>
    /// Starts the setup once the user has logged in, for view models created before there was a
    /// token.
    /// </summary>
    protected void WaitToLogin(object? sender, EventArgs e)
    {
        _services.Users.OnGetsLoggedIn -= WaitToLogin;
        InitSetup = Reload();
    }
}
