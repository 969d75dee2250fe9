using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Extensions;
using Prilaren.Client.Interfaces;
using Prilaren.Client.Models;
using System.Security.Claims;

namespace Prilaren.Client.Services;

/// <summary>
/// The signed-in user: opens and keeps the token, fills the shared store from the backend, keeps
/// the store in local storage, and sends each role to its pages.
/// </summary>
public class UserManager(IJwtStore jwtStore, ICredentialService credentials, IApplicationService app,
    IAccountClient account, IAdminClient admin, ICreditorClient creditor, ReviveDataStoreDto store)
{
    /// <summary>
    /// Shared by every UserManager, so a view model waiting on one instance hears a login made
    /// through another.
    /// </summary>
    private static EventHandler? loggedIn;

    public event EventHandler? OnGetsLoggedIn
    {
        add => loggedIn += value;
        remove => loggedIn -= value;
    }

    public ReviveDataStoreDto Store { get; } = store;

    public ICredentialService Credentials { get; } = credentials;

    public async Task Login(TokenDto token)
    {
        await OpenAndSaveJWT(token);
        await RefreshDashboard();
        // An admin's or a creditor partner's own details (My Details) come with the sign-in.
        var user = jwtStore.GetCurrentUser();
        if (user.IsInRole(CurrentRole.admin.ToString()) || user.IsInRole(CurrentRole.creditor.ToString()))
        {
            Store.CP = await creditor.GetCreditorLoginData();
            await UpdateStoreToLocalStorage();
        }
        loggedIn?.Invoke(this, EventArgs.Empty);
        await PageNavigation();
    }

    public async Task Logout(bool navigateToLogin = true)
    {
        jwtStore.ClearToken();
        Store.Clear();
        await Credentials.Clear();
        if (navigateToLogin)
        {
            await app.NavigateToPageAsync("login");
        }
    }

    public Task OpenAndSaveJWT(TokenDto token)
    {
        jwtStore.OpenToken(token);
        return Credentials.Save(token.Token);
    }

    /// <summary>
    /// Replaces the store's contents with the backend's dashboard and the feature flags, then
    /// saves it.
    /// </summary>
    public async Task RefreshDashboard()
    {
        CopyToStore(await account.GetDashboardSummary() ?? new ReviveDataStoreDto());
        Store.Features = await account.GetFeatures();
        Store.DoAllCalculations();
        await UpdateStoreToLocalStorage();
    }

    public Task UpdateStoreToLocalStorage() => Credentials.SetStore(Store);

    /// <summary>
    /// When the app starts, reopens the token and the store saved by an earlier visit; with none
    /// saved, the store starts empty, with no features switched on.
    /// </summary>
    public async Task RestoreFromLocalStorage()
    {
        Store.Clear();
        Store.Features ??= new ReviveFeatureFlag();
        var token = await Credentials.Load();
        if (!string.IsNullOrEmpty(token))
        {
            jwtStore.OpenToken(new TokenDto(token));
            CopyToStore(await Credentials.LoadStore());
        }
    }

    private void CopyToStore(ReviveDataStoreDto source)
    {
        foreach (var property in typeof(ReviveDataStoreDto).GetProperties().Where(x => x.CanWrite))
        {
            property.SetValue(Store, property.GetValue(source));
        }
    }

    /// <summary>
    /// Sends the current user to the landing page of their role. A tester stays where they are:
    /// the login page then offers the Test Account choice of tenant (LoginViewModel.ShowTesterUI).
    /// </summary>
    public Task PageNavigation()
    {
        var user = jwtStore.GetCurrentUser();
        if (user.IsInRole(CurrentRole.tester.ToString()))
        {
            return Task.CompletedTask;
        }
        if (user.IsInRole(CurrentRole.admin.ToString()))
        {
            // An admin acting as a creditor or a customer (AdminAssumeCreditor, AdminAssumeUser:
            // the token carries their ids) lands on that person's pages.
            if (user.GetCreditorCompanyId() is not null)
            {
                return app.NavigateToPageAsync("accounts/debt-agreements");
            }
            return user.GetClnFldId() is null ? NavigateAdmin(user) : app.NavigateToPageAsync("summary");
        }
        if (user.IsInRole(CurrentRole.creditor.ToString()))
        {
            return app.NavigateToPageAsync("accounts/debt-agreements");
        }
        return app.NavigateToPageAsync("summary");
    }

    /// <summary>
    /// An admin lands on the search page, which also ends an assumed session's view of a customer.
    /// </summary>
    public Task NavigateAdmin(ClaimsPrincipal user) => app.NavigateToPageAsync("admin/search");

    /// <summary>
    /// Takes on the customer's claims so the admin sees the portal as that customer does.
    /// </summary>
    public async Task AdminAssumeUser(ReviveContactDto contact)
    {
        var token = await admin.AdminAssumeUserClaims(contact);
        await OpenAndSaveJWT(token!);
        await RefreshDashboard();
    }

    /// <summary>
    /// Takes on the creditor login's claims and returns its creditor data.
    /// </summary>
    public async Task<CreditorLoginDataDto> AdminAssumeCreditor(IdDto creditorLogin)
    {
        var token = await admin.AdminAssumeUserClaims(new ReviveContactDto { Id = creditorLogin });
        await OpenAndSaveJWT(token!);
        Store.CP = await creditor.GetCreditorLoginData();
        await UpdateStoreToLocalStorage();
        return Store.CP;
    }
}
