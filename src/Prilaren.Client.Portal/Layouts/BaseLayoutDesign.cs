/*
 * Renders the portal's page shell. It draws a call dialog, then a header with the logo, optional
 * page text, a header slot, contact options and a navigation menu, followed by a sub-header slot
 * and a body slot. Each time the menu fragment renders, it takes its items from GetMenuList.
 * GetMenuList picks routes by the store's pre-active flag and selected solution, drops any the
 * user cannot reach, and swaps in caller-supplied customizations by route. The component
 * subscribes to PageRouteState in OnInitialized and unsubscribes in Dispose, so a route change
 * re-renders it and the current page's tab is left out of the menu.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Forms;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.AdminControls;
using Prilaren.Client.Portal.Components;
using Prilaren.Client.Portal.Components.ApplicationForm;
using Prilaren.Client.Portal.Components.Header;
using Prilaren.Client.Portal.Models.PageRouteFlux;
using Prilaren.Client.Services;
using Fluxor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.Logging;
using MudBlazor.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Prilaren.Client.Portal.Layouts
{
    public class BaseLayoutDesign : ComponentBase, IDisposable
    {
        #region INJECTIONS ---------------------------------------------------------------------

        [Inject]
        public AllServices Services { get; set; }
        [Inject]
        public IState<PageRouteState> PageRouteState { get; set; }
        [Inject]
        public IDispatcher Dispatcher { get; set; }
        [Inject]
        public IWebAssemblyHostEnvironment Environment { get; set; }

        #endregion


        #region PARAMETERS ---------------------------------------------------------------------


        /// <summary>
        /// True makes Classname add the "fixed" class to the outer div; false leaves only
        /// "revive-layout".
        /// </summary>
        [Parameter] public bool IsFixedHeader { get; set; } = true;
        /// <summary>
        /// Overrides existing MenuItem or Adds Custom MenuItems
        /// </summary>
        [Parameter] public List<MenuItemCustomization> CustomizedMenuItems { get; set; } = new List<MenuItemCustomization>();

        /// <summary>
        /// Shown in a span beside the logo only when non-empty; PageHeaderTitle becomes that span's
        /// title attribute, so it has no effect when PageHeaderText is empty.
        /// </summary>
        [Parameter] public string PageHeaderText { get; set; }
        [Parameter] public string PageHeaderTitle { get; set; }
        [Parameter] public string Style { get; set; }
        /// <summary>
        /// HeaderContent sits between the logo block and the options block, SubHeaderContent
        /// follows the header's inner div, and BodyContent goes inside the body-content div.
        /// </summary>
        [Parameter] public RenderFragment HeaderContent { get; set; }
        [Parameter] public RenderFragment SubHeaderContent { get; set; }
        [Parameter] public RenderFragment BodyContent { get; set; }

        #endregion


        #region PROPERTIES ---------------------------------------------------------------------

        /// <summary>
        /// Bound to CallDialogue's IsVisible; OpenCallDialog sets it true and the dialog's
        /// IsVisibleChanged callback writes back the value the dialog reports.
        /// </summary>
        public bool IsCallPanelOpen { get; set; } = false;

        /// <summary>
        /// Converts IsFixedHeader to a Class
        /// </summary>
        private string Classname =>
            new MudBlazor.Utilities.CssBuilder("revive-layout")
                .AddClass("fixed", IsFixedHeader)
                .Build();

        /// <summary>
        /// Each access reads Services.Users.Store, so GetMenuList and the menu text use whatever
        /// store object it holds at render time.
        /// </summary>
        public ReviveDataStoreDto Store => Services.Users.Store;

        #endregion


        /// <summary>
        /// This subscription pairs with the removal in Dispose; without that removal the state
        /// would keep a reference to this component after it leaves the page.
        /// </summary>
        protected override void OnInitialized()
        {

            // Subscibe to the PageRouteState for changes
            PageRouteState.StateChanged += OnStateChanged;
            base.OnInitialized();
        }

        public void Dispose()
        {
            // Unsubscibe to the PageRouteState for changes
            PageRouteState.StateChanged -= OnStateChanged;
        }

        //handle state changed
        private void OnStateChanged(object sender, EventArgs e) => StateHasChanged();


        /// <summary>
        /// Gets the menu list based on the page routes and user permissions.
        /// </summary>
        /// <returns>A list of menu items.</returns>
        public List<MenuItemCustomization> GetMenuList()
        {
            // Initialize an empty list to hold the menu items.
            List<MenuItemCustomization> menuList = new List<MenuItemCustomization>();

            // Get the current user from the JwtStore.
            var user = Services.JwtStore.GetCurrentUser();

            // Check if the user or store has access to the page route.
            // If they have access, create a new MenuItem for the page route.
            // If there is a custom menu item for the page route, use that instead with the default fall back.
            // Add the menu item to the menu list.
            void AddMenuItemIfAccessible(PageRoutes pageRoute)
            {
                // Routes the user or store cannot reach are skipped entirely, so a customization
                // for such a route never shows.
                if (!UserRoutingExtensions.HasAccessTo(pageRoute, user, Store))
                    return;

                // The first customization with a matching route wins; a route not named in the
                // branches below never appears, even if CustomizedMenuItems lists it.
                var menuItem = CustomizedMenuItems.FirstOrDefault(x => x.PageRoute == pageRoute)
                    ?? new MenuItemCustomization { PageRoute = pageRoute };

                menuList.Add(menuItem);
            }

            //PRE ACTIVE
            if (Store.IsPreActive)
            {
                // MAIN TABS ONLY
                AddMenuItemIfAccessible(PageRoutes.ApplicationForm);
                AddMenuItemIfAccessible(PageRoutes.BankruptcyForm);
                AddMenuItemIfAccessible(PageRoutes.Creditors);
                AddMenuItemIfAccessible(PageRoutes.Faq);
                AddMenuItemIfAccessible(PageRoutes.Account);
            }
            //ACTIVE
            else
            {
                // Insertion order is menu order: an active user on another solution with access to
                // every route gets Summary, Account, Upload, Payments, Progress, Rewards; with
                // STHA selected it is Summary, Account, Upload, ApplicationForm, Creditors, Faq,
                // Payments, DirectDebitDetails, Rewards.
                AddMenuItemIfAccessible(PageRoutes.Summary);
                AddMenuItemIfAccessible(PageRoutes.Account);
                AddMenuItemIfAccessible(PageRoutes.Upload);

                // Store.FormData is read only on this active path; pre-active users never touch
                // it.
                if (Store.FormData.SelectedSolution == ReviveSuggestion.STHA)
                {
                    AddMenuItemIfAccessible(PageRoutes.ApplicationForm);
                    AddMenuItemIfAccessible(PageRoutes.Creditors);
                    AddMenuItemIfAccessible(PageRoutes.Faq);
                    AddMenuItemIfAccessible(PageRoutes.Payments);
                    AddMenuItemIfAccessible(PageRoutes.DirectDebitDetails);
                }
                else
                {
                    AddMenuItemIfAccessible(PageRoutes.Payments);
                    AddMenuItemIfAccessible(PageRoutes.Progress);
                }

                AddMenuItemIfAccessible(PageRoutes.Rewards);
            }

            // Return the menu list.
            return menuList;
        }

        /// <summary>
        /// Sets the flag and re-renders so the CallDialogue at the top of the tree gets IsVisible
        /// true. Virtual so a derived layout can change how the dialog opens. Errors are logged
        /// rather than rethrown, and the returned task is always already completed.
        /// </summary>
        public virtual Task OpenCallDialog()
        {
            try
            {
                IsCallPanelOpen = true;
                StateHasChanged();
            }
            catch (Exception ex)
            {
                Services.Logger.LogError(ex, "Application Call Dialogue");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Logout runs before the analytics event, so the event is sent only if logout did not
        /// throw; a failure in either is logged and reported to the user as a logout failure rather
        /// than rethrown.
        /// </summary>
        public async Task UserLogout()
        {
            try
            {
                await Services.Users.Logout(true);
                await Services.SendGAEvent(ReviveEvents.Logout);
            }
            catch (Exception ex)
            {
                Services.Logger.LogError("User Logout Error: " + ex.Message, ex);
                await Services.App.DisplayMessage("Failed to log out of account.", OkayLevel.Error);
            }
        }


        #region RENDERING ----------------------------------------------------------------------

        /// <summary>
        /// Added as a valueless attribute to each element this component renders itself, so
        /// stylesheet rules keyed on it match those elements but not markup produced by child
        /// components.
        /// </summary>
        private const string ScopeId = "b-12qnt1h0c7";

        /// <summary>
        /// Sequence numbers are fixed per call site so the renderer can diff successive renders;
        /// the conditional span keeps 18 to 22 whether or not it is emitted.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CallDialogue>(0);
            builder.AddComponentParameter(1, "IsVisible", IsCallPanelOpen);
            // Because the callback's receiver is this component, Blazor re-renders it after the
            // assignment, keeping IsVisible in step with the dialog.
            builder.AddComponentParameter(2, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => { IsCallPanelOpen = value; }));
            builder.CloseComponent();

            builder.OpenElement(4, "div");
            // For example IsFixedHeader true gives "revive-layout fixed", false gives
            // "revive-layout".
            builder.AddAttribute(5, "class", Classname);
            builder.AddAttribute(6, "style", Style);
            builder.AddAttribute(7, ScopeId);

            builder.OpenElement(8, "header");
            builder.AddAttribute(9, ScopeId);

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "main-header-content");
            builder.AddAttribute(12, ScopeId);

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "logo-container");
            builder.AddAttribute(15, ScopeId);
            builder.OpenComponent<Logo>(16);
            builder.AddComponentParameter(17, "Host", Environment);
            builder.CloseComponent();
            if (!string.IsNullOrEmpty(PageHeaderText))
            {
                builder.OpenElement(18, "span");
                builder.AddAttribute(19, "class", "l-mobile-hidden");
                builder.AddAttribute(20, "title", PageHeaderTitle);
                builder.AddAttribute(21, ScopeId);
                builder.AddContent(22, PageHeaderText);
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.AddContent(24, HeaderContent);

            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "options-container light-theme");
            builder.AddAttribute(28, ScopeId);
            builder.OpenComponent<AuthorizeView>(29);
            // AuthorizeView renders this ChildContent only for an authorized user, so anonymous
            // visitors get neither the call button nor the admin indicator.
            builder.AddAttribute(30, "ChildContent", (RenderFragment<AuthenticationState>)(context => authBuilder => RenderContactOptions(authBuilder, context)));
            builder.CloseComponent();

            builder.OpenComponent<CustomMenu>(46);
            // The fragment calls GetMenuList each time it renders, so access and store changes
            // show on the next render.
            builder.AddAttribute(47, "ChildContent", (RenderFragment)RenderMenuItems);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();

            builder.AddContent(59, SubHeaderContent);
            builder.CloseElement();

            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "body-content");
            builder.AddAttribute(63, ScopeId);
            builder.AddContent(64, BodyContent);
            builder.CloseElement();

            builder.CloseElement();
        }

        private void RenderContactOptions(RenderTreeBuilder builder, AuthenticationState context)
        {
            // Admin-role users see the AssumeIndicator instead of the call button; the early
            // return keeps the phone markup out entirely.
            if (context.User.IsInRole("admin"))
            {
                builder.OpenComponent<AssumeIndicator>(31);
                builder.CloseComponent();
                return;
            }

            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "phone");
            builder.AddAttribute(34, ScopeId);
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "phone-wrapper");
            // Both this wrapper and the icon inside it open the call dialog through
            // OpenCallDialog.
            builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(OpenCallDialog)));
            builder.AddAttribute(38, ScopeId);
            builder.OpenElement(39, "span");
            builder.AddAttribute(40, ScopeId);
            builder.AddContent(41, "Call Us");
            builder.CloseElement();
            builder.OpenElement(42, "i");
            builder.AddAttribute(43, "class", "fas fa-phone");
            builder.AddAttribute(44, "aria-hidden", "true");
            builder.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(OpenCallDialog)));
            builder.AddAttribute(46, ScopeId);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderMenuItems(RenderTreeBuilder builder)
        {
            foreach (var menutab in GetMenuList())
            {
                // The tab for the page currently held in PageRouteState is omitted, so the menu
                // only offers other pages.
                if (PageRouteState.Value.PageRoute == menutab.PageRoute)
                    continue;

                // Rewards and Account items get a null IconColor; every other item gets Primary.
                bool hasNoIconColor = menutab.PageRoute == PageRoutes.Rewards || menutab.PageRoute == PageRoutes.Account;

                builder.OpenComponent<CustomMenuItem>(48);
                // Each iteration captures its own menutab, so every item navigates to its own
                // route's destination.
                builder.AddComponentParameter(49, "OnClickHandler", new Func<Task>(() => Services.App.NavigateToPageAsync(UserRoutingExtensions.GetDestination(menutab.PageRoute))));
                builder.AddComponentParameter(50, "Class", menutab.CustomClass);
                builder.AddComponentParameter(51, "Text", UserRoutingExtensions.GetMainDescription(menutab.PageRoute, Store));
                builder.AddComponentParameter(52, "IconColor", hasNoIconColor ? (MudBlazor.Color?)null : MudBlazor.Color.Primary);
                builder.AddComponentParameter(53, "Icon", UserRoutingExtensions.GetIcon(menutab.PageRoute, false));
                builder.CloseComponent();
            }

            // The Logout item is appended after the route items on every render, even when no
            // route is accessible.
            builder.OpenComponent<CustomMenuItem>(54);
            builder.AddComponentParameter(55, "OnClickHandler", new Func<Task>(UserLogout));
            builder.AddComponentParameter(56, "Icon", "fa-regular fa-right-from-bracket");
            builder.AddComponentParameter(57, "Text", "Logout");
            builder.CloseComponent();
        }

        #endregion
    }

    /// <summary>
    /// Pairs a route with an optional CSS class; GetMenuList matches customizations by PageRoute
    /// and otherwise builds an item whose class is null.
    /// </summary>
    public class MenuItemCustomization
    {
        public string? CustomClass { get; set; }
        public PageRoutes PageRoute { get; set; }
       
    }


}
