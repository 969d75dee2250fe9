/*
 * Layout for the signed-in portal pages. It renders BaseLayoutDesign and feeds it menu
 * customizations, an account header, a sub-tab bar, and a body holding a busy overlay, an optional
 * rewards button, the routed page and a footer. It cascades itself to the page, so pages can
 * toggle IsBusy, create envelopes or clear the rewards badge through this instance. Tab lists are
 * recomputed from the current user and store on each access. A PageRouteState subscription
 * re-renders the layout when the route changes, keeping the selected sub tab and its highlight in
 * step.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Forms;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Components;
using Prilaren.Client.Portal.Components.Header;
using Prilaren.Client.Portal.Models.PageRouteFlux;
using Prilaren.Client.Services;
using Fluxor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.Logging;
using MudBlazor;
using ProtoBuf.Grpc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Prilaren.Client.Portal.Layouts
{
    public class MainLayoutRevised : BaseReviveLayout, IDisposable
    {
        #region Injections -------------------------------------------------------------------------

        [Inject]
        public IDispatcher Dispatcher { get; set; }
        [Inject]
        public IState<PageRouteState> PageRouteState { get; set; }

        #endregion


        #region Properties ----------------------------------------------------------------------------

        bool _isBusy = false;
        /// <summary>
        /// Each assignment re-renders the layout, so the overlay in RenderBody shows or hides as
        /// soon as a page sets the flag.
        /// </summary>
        public override bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                StateHasChanged();
            }
        }

        /// <summary>
        /// Rebuilt on each access as main tabs followed by sub tabs, each tagged with the "laptop"
        /// class. A route in both lists appears twice, and BaseLayoutDesign uses the first match.
        /// </summary>
        public List<MenuItemCustomization> CustomizedMenuItems => GetMainTabs()
           .Concat(SubTabs)
           .Select(x => new MenuItemCustomization
           {
               PageRoute = x,
               CustomClass = "laptop"
           })
           .ToList();

        #endregion


        #region Methods ----------------------------------------------------------------------------

        /// <summary>
        /// Asks the current user for its tab bar routes given this store; runs each time
        /// CustomizedMenuItems is read.
        /// </summary>
        public List<PageRoutes> GetMainTabs()
        {
            var user = Services.JwtStore.GetCurrentUser();
            return user.GetTabBarList(Store);
        }

        /// <summary>
        /// Computed on every read, so RenderSubHeader queries the user and store again for the
        /// active check and again for the tab loop.
        /// </summary>
        public List<PageRoutes> SubTabs => Services.JwtStore.GetCurrentUser().GetSubTabRoutes(Store);

        /// <summary>
        /// The server call runs first; the store flag, local save, re-render and analytics event
        /// follow only if it succeeds. Once AcceptedRAF is true, RenderBody no longer renders the
        /// rewards button. Any exception is logged and reported rather than rethrown.
        /// </summary>
        public async Task RemoveRAFBadge()
        {
            try
            {
                await Services.AccountClient.AcceptRAFTerms(new CallContext());

                Store.AcceptedRAF = true;
                await Services.Users.UpdateStoreToLocalStorage();
                StateHasChanged();

                await Services.SendGAEvent(ReviveEvents.RewardsAcceptTerms);

            }
            catch (Exception ex)
            {
                Services.Logger.LogError("Accept Refer a Friend Terms Error: " + ex.Message, ex);
                await Services.App.DisplayMessage("Failed to remove refer a friend badge.", OkayLevel.Error);
            }
        }

        /// <summary>
        /// The analytics event is sent and the store's active tab is set before navigating to the
        /// rewards page; a failure in any step is logged and shown to the user.
        /// </summary>
        public async Task ReferAFriend()
        {
            try
            {
                await Services.SendGAEvent(ReviveEvents.Rewards);
                Store.ActiveTabNavigation = ActiveTabs.Rewards;
                await Services.App.NavigateToPageAsync("rewards");
            }
            catch (Exception ex)
            {
                Services.Logger.LogError("Navigate to Refer a Friend Error: " + ex.Message, ex);
                await Services.App.DisplayMessage("Failed to navigate to refer a friend page.", OkayLevel.Error);
            }
        }

        /// <summary>
        /// Dispatching first updates PageRouteState, whose StateChanged re-renders this layout with
        /// the new selected tab; navigation to the route's destination follows.
        /// </summary>
        public Task PageRouteTabChanged(PageRoutes pageRoute)
        {
            Dispatcher.Dispatch(new SetPageRouteAction(pageRoute));
            return Services.App.NavigateToPageAsync(pageRoute.GetDestination());
        }

        /// <summary>
        /// This subscription pairs with the removal in Dispose and re-renders the layout whenever
        /// the route state changes.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Subscibe to the PageRouteState for changes
            PageRouteState.StateChanged += OnStateChanged;
        }

        /// <summary>
        /// Removes the handler added in OnInitialized so the state no longer keeps a reference to
        /// this layout.
        /// </summary>
        public void Dispose()
        {
            // Unsubscibe to the PageRouteState for changes
            PageRouteState.StateChanged -= OnStateChanged;
        }

        //handle state changed
        private void OnStateChanged(object sender, EventArgs e) => StateHasChanged();


        /// <summary>
        /// Keeps at most one envelope per RecipientId. A new envelope replaces the stored one for
        /// the same recipient, then the store is persisted. Exceptions from the call are not caught
        /// here. The envelope is the one the direct debit details are sent with, when given, else
        /// one made for the customer's solution.
        /// </summary>
        public async Task CreateEnvelope(DirectDebitDetailsDto? directDebitDetails = null)
        {
            // Creates the list on first use so the lookup and add below work when the store has
            // none yet.
            Store.AnnatureEnvelopes ??= new();
            var envelope = directDebitDetails is null
                ? await Services.AppFormClient.CreateAnnatureEnvelope(new CallContext())
                : await Services.AppFormClient.SubmitDirectDebitDetails(directDebitDetails);
            // Example: with stored envelopes A for recipient 1 and B for recipient 2, a new C for
            // recipient 1 leaves [B, C]; a replaced envelope moves to the end.
            var oldEnvelope = Store.AnnatureEnvelopes.FirstOrDefault(x => x.RecipientId == envelope.RecipientId);
            if (oldEnvelope != null)
            {
                Store.AnnatureEnvelopes.Remove(oldEnvelope);
            }
            Store.AnnatureEnvelopes.Add(envelope);
            await Services.Users.UpdateStoreToLocalStorage();
        }
        #endregion


        #region Rendering --------------------------------------------------------------------------

        /// <summary>
        /// Added as a valueless attribute to elements this layout renders itself, so stylesheet
        /// rules keyed on it match them.
        /// </summary>
        private const string ScopeId = "b-lukaso0109";

        /// <summary>
        /// The sub header and body are passed as fragments, so BaseLayoutDesign runs
        /// RenderSubHeader and RenderBody when it renders its own slots.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BaseLayoutDesign>(0);
            builder.AddComponentParameter(1, "CustomizedMenuItems", CustomizedMenuItems);
            builder.AddAttribute(2, "HeaderContent", (RenderFragment)(headerBuilder =>
            {
                headerBuilder.OpenComponent<AccountHeader>(3);
                headerBuilder.CloseComponent();
            }));
            builder.AddAttribute(4, "SubHeaderContent", (RenderFragment)RenderSubHeader);
            builder.AddAttribute(19, "BodyContent", (RenderFragment)RenderBody);
            builder.CloseComponent();
        }

        private void RenderSubHeader(RenderTreeBuilder builder)
        {
            // Pre-active users get no sub-tab bar at all.
            if (Store.IsPreActive)
                return;

            builder.OpenElement(5, "div");
            // Appends " active" when the current route is one of the sub tabs, giving e.g.
            // "sub-app-bar laptop-hidden active".
            builder.AddAttribute(6, "class", "sub-app-bar laptop-hidden" + (SubTabs.Contains(PageRouteState.Value.PageRoute) ? " active" : string.Empty));
            builder.AddAttribute(7, ScopeId);
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "sub-tab-container");
            builder.AddAttribute(10, ScopeId);
            builder.OpenComponent<CustomTabBar<PageRoutes>>(11);
            builder.AddComponentParameter(12, "SelectedOption", PageRouteState.Value.PageRoute);
            // Picking a tab calls PageRouteTabChanged, which updates the route state and then
            // navigates.
            builder.AddComponentParameter(13, "SelectedOptionChanged", EventCallback.Factory.Create<PageRoutes>(this, new Func<PageRoutes, Task>(PageRouteTabChanged)));
            builder.AddAttribute(14, "ChildContent", (RenderFragment)(tabBuilder =>
            {
                foreach (var subTab in SubTabs)
                {
                    tabBuilder.OpenComponent<CustomTabBarItem<PageRoutes>>(15);
                    tabBuilder.AddComponentParameter(16, "Option", subTab);
                    tabBuilder.AddComponentParameter(17, "Description", UserRoutingExtensions.GetDescription(subTab));
                    tabBuilder.AddComponentParameter(18, "Icon", UserRoutingExtensions.GetIcon(subTab, false));
                    tabBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderBody(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudOverlay>(20);
            builder.AddComponentParameter(21, "LightBackground", true);
            // The overlay covers the body while IsBusy is true.
            builder.AddComponentParameter(22, "Visible", IsBusy);
            builder.AddComponentParameter(23, "Absolute", true);
            builder.AddAttribute(24, "ChildContent", (RenderFragment)(overlayBuilder =>
            {
                overlayBuilder.OpenComponent<Controls.Loading>(25);
                overlayBuilder.AddComponentParameter(26, "Style", "position: fixed; right: 50%; bottom: 50%; transform: translate(50%, 50%);");
                overlayBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            // The rewards button shows only to active users who have not accepted the
            // refer-a-friend terms; clicking it calls ReferAFriend.
            if (!Store.AcceptedRAF && !Store.IsPreActive)
            {
                builder.OpenComponent<RewardsFAB>(27);
                builder.AddComponentParameter(28, "OnClick", EventCallback.Factory.Create(this, new Func<Task>(ReferAFriend)));
                builder.CloseComponent();
            }

            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "main-content");
            builder.AddAttribute(31, ScopeId);
            // Cascades this layout instance to the routed page so descendants can reach its
            // methods and IsBusy.
            builder.OpenComponent<CascadingValue<MainLayoutRevised>>(32);
            builder.AddComponentParameter(33, "Value", this);
            builder.AddComponentParameter(34, "ChildContent", (RenderFragment)(contentBuilder => contentBuilder.AddContent(35, Body)));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenComponent<FooterLight>(37);
            builder.CloseComponent();
        }

        #endregion
    }
}
