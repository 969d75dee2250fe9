/*
 * Drives the portal's three tab menus: the full account tabs, the sub-tabs and the pre-account
 * tabs, plus refer-a-friend, the job dashboard link and logout. Each NavigateToTab method maps its
 * tab enum to a page route through a static switch and updates the matching shared tab container.
 * The slider is animated around that change: show the slider, set the tab, move the slider, wait
 * 200 ms, then navigate. The tab containers are static, so every instance shares them. They must
 * be assigned before a navigate method runs, because their Id is read with a null-forgiving
 * dereference.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Forms;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Components;
using Prilaren.Client.Services;
using Prilaren.Client.ViewModels;
using MudBlazor;
using MvvmHelpers.Commands;
using MvvmHelpers.Interfaces;
using ProtoBuf.Grpc;

namespace Prilaren.Client.Portal.ViewModels;

public class MenuViewModel : BaseReviveViewModel
{
    /// <summary>
    /// Starts open; nothing in this class changes it.
    /// </summary>
    public bool DrawerOpen { get; set; } = true;

    /// <summary>
    /// Static, so whichever component assigns these makes them visible to every MenuViewModel
    /// instance.
    /// </summary>
    public static CustomTabContainer<ActiveTabs>? ActiveTabContainer { get; set; }
    public static CustomTabContainer<SubActiveTabs>? SubActiveTabContainer { get; set; }
    public static CustomTabContainer<PreActiveTabs>? PreActiveTabContainer { get; set; }
    public static CustomTabContainer<PreActiveTabs>? PreActiveTabsMobile { get; set; }
    /// <summary>
    /// The bool argument says whether the call came from the floating action button.
    /// </summary>
    public IAsyncCommand<bool> ReferFriendCommand { get; }
    public MenuViewModel(AllServices services) : base(services)
    {
        ReferFriendCommand = new AsyncCommand<bool>(ReferAFriend);
    }

    /// <summary>
    /// There is nothing to load, so reloading finishes immediately.
    /// </summary>
    protected override Task Reload()
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// The Token of the admin client's response is what gets opened in the new browser tab.
    /// </summary>
    public async Task LoadHangfire()
    {
        var response = await _services.AdminClient.GetHangfireDashboard();
        await _services.Javascript.OpenInNewTab(response.Token);
    }
    /// <summary>
    /// The store's active tab is set to Rewards before the analytics event and the navigation.
    /// isFAB picks the event, for example true sends RewardsFABIcon.
    /// </summary>
    private async Task ReferAFriend(bool isFAB)
    {
        Store.ActiveTabNavigation = ActiveTabs.Rewards;
        var ev = isFAB ? ReviveEvents.RewardsFABIcon : ReviveEvents.Rewards;
        await _services.SendGAEvent(ev);
        await _services.App.NavigateToPageAsync("rewards");
    }

    /// <summary>
    /// The user is logged out before the Logout analytics event is sent.
    /// </summary>
    public async Task UserLogout()
    {
        await _services.Users.Logout();
        await _services.SendGAEvent(ReviveEvents.Logout);
    }

    public async Task PreActiveMenuTabNavigation(PreActiveTabs selectedTab)
    {
        // Choosing Application while it is already active does not navigate again. It clicks the
        // MudBlazor menu button through script instead, after a one-millisecond delay yields
        // first.
        if (PreActiveTabContainer?.ActiveTabPanel == PreActiveTabs.Application && selectedTab == PreActiveTabs.Application)
        {
            await Task.Delay(1);
            await _services.Javascript.TriggerClick(".mud-menu .mud-button-root");
            return;
        }
        // Only the desktop pre-active container is switched here; there is no slider animation and
        // no form save.
        PreActiveTabContainer?.SetActiveTabAsync(selectedTab, true);
        var navigateTo = PreActiveNavigateToPage(selectedTab);
        await _services.App.NavigateToPageAsync(navigateTo);
    }

    /// <summary>
    /// Any tab not listed, as well as Home, maps to "summary".
    /// </summary>
    public static string ActiveNavigateToPage(ActiveTabs selectedTab)
        => selectedTab switch
        {
            ActiveTabs.Home => "summary",
            ActiveTabs.Calculators => "calculators",
            ActiveTabs.Rewards => "rewards",
            _ => "summary",
        };

    public async Task ActiveNavigateToTab(ActiveTabs selectedTab)
    {
        // Throws if ActiveTabContainer was never assigned, before any slider call is made.
        var identifiers = new string[] { ActiveTabContainer!.Id };
        await _services.Javascript.ShowTabSlider(identifiers);
        ActiveTabContainer?.SetActiveTabAsync(selectedTab, true);
        await _services.Javascript.MoveTabSlider(identifiers);
        await Task.Delay(200);  // Do not remove as it will not look smooth with the slider
        var navigateTo = ActiveNavigateToPage(selectedTab);
        await _services.App.NavigateToPageAsync(navigateTo);
    }

    /// <summary>
    /// Some tabs share routes with other menus, for example Details gives "summary" and
    /// SupportingDocuments gives "upload"; unlisted values give "summary".
    /// </summary>
    public static string SubActiveNavigateToPage(SubActiveTabs selectedTab)
        => selectedTab switch
        {
            SubActiveTabs.Details => "summary",
            SubActiveTabs.Creditors => "creditors",
            SubActiveTabs.Payments => "payments",
            SubActiveTabs.Rewards => "rewards",
            SubActiveTabs.Faq => "faq",
            SubActiveTabs.Calculators => "calculators",
            SubActiveTabs.SupportingDocuments => "upload",
            SubActiveTabs.Application => "online-application-form",
            _ => "summary",
        };

    public async Task SubActiveNavigateToTab(SubActiveTabs selectedTab)
    {
        var identifiers = new string[] { SubActiveTabContainer!.Id };
        await _services.Javascript.ShowTabSlider(identifiers);
        SubActiveTabContainer?.SetActiveTabAsync(selectedTab, true);
        await _services.Javascript.MoveTabSlider(identifiers);
        await Task.Delay(200);  // Do not remove as it will not look smooth with the slider
        var navigateTo = SubActiveNavigateToPage(selectedTab);
        await _services.App.NavigateToPageAsync(navigateTo);
    }

    /// <summary>
    /// Unlisted tabs fall back to "preaccount" rather than "summary".
    /// </summary>
    public static string PreActiveNavigateToPage(PreActiveTabs selectedTab)
        => selectedTab switch
        {
            PreActiveTabs.Application => "online-application-form",
            PreActiveTabs.Bankruptcy => "additional-questions",
            PreActiveTabs.Upload => "upload",
            PreActiveTabs.Progress => "progress",
            _ => "preaccount",
        };

    public async Task PreActiveNavigateToTab(PreActiveTabs selectedTab)
    {
        // Both the desktop and mobile container ids go to the slider calls, so both containers
        // must be assigned or this line throws.
        var identifiers = new string[] { PreActiveTabContainer!.Id, PreActiveTabsMobile!.Id };
        // This runs only when the tab being left is Bankruptcy and the store holds a form. The
        // form is saved before the tab changes, so a save failure stops the navigation.
        if (PreActiveTabContainer?.ActiveTabPanel == PreActiveTabs.Bankruptcy && Store.BankruptcyForm is not null)
        {
            // Saving ACF before moving away from current tab
            await _services.AppFormClient.UpdateBankruptcyForm(Store.BankruptcyForm);
            // After a submitted form, the upload document list is fetched again into the store's
            // Files.
            if (Store.BankruptcyForm.IsSubmit)
            {
                var storeCopy = Store; // As store will be not null if any other try to update
                storeCopy.Files = await _services.AppFormClient.GetUploadDocuments();
            }
        }
        await _services.Javascript.ShowTabSlider(identifiers);
        PreActiveTabContainer?.SetActiveTabAsync(selectedTab, true);
        await _services.Javascript.MoveTabSlider(identifiers);
        await Task.Delay(200);  // Do not remove as it will not look smooth with the slider
        var navigateTo = PreActiveNavigateToPage(selectedTab);
        await _services.App.NavigateToPageAsync(navigateTo);
    }
}
