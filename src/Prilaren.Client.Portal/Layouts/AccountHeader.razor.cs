/*
 * Renders the account header and keeps it in step with the shared page-route state. On
 * initialisation it subscribes to state changes and records the current value. Each change
 * notification re-renders the header only when the new value differs from the recorded one.
 * Selecting a tab dispatches the new route and then navigates to it.
 */
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Forms;
using Prilaren.Client.Portal.Components;
using Prilaren.Client.Portal.Models;
using Prilaren.Client.Services;

using Fluxor;
using Fluxor.Blazor.Web.Components;

using Microsoft.AspNetCore.Components;

using MudBlazor;

using System.Diagnostics.CodeAnalysis;

using Prilaren.Client.Portal.Models.PageRouteFlux;


namespace Prilaren.Client.Portal.Layouts
{
    public partial class AccountHeader : ComponentBase, IDisposable
    {
        [Inject] public required AllServices Services { get; set; }
        [Inject] public required IState<PageRouteState> PageRouteState { get; set; }
        [Inject] public required IDispatcher Dispatcher { get; set; }

        public ReviveDataStoreDto Store => Services.Users.Store;

        /// <summary>
        /// Last route state this header rendered with, used to skip redundant re-renders.
        /// </summary>
        private PageRouteState _previousState;

        protected override void OnInitialized()
        {
            base.OnInitialized(); // Ensure base implementation is called
            PageRouteState.StateChanged += OnStateChanged;
            // Snapshot taken at subscription time so the first notification is compared against
            // the initial route.
            _previousState = PageRouteState.Value;
        }

        public void Dispose()
        {
            // Unsubscribing stops the injected state from calling back into a disposed component.
            PageRouteState.StateChanged -= OnStateChanged;
        }

        private void OnStateChanged(object? sender, EventArgs e)
        {
            if (HasStateChanged(PageRouteState.Value, _previousState))
            {
                // Record the new value before re-rendering so later notifications carrying the
                // same value are ignored.
                _previousState = PageRouteState.Value;
                StateHasChanged();
            }
        }

        private static bool HasStateChanged(PageRouteState currentState, PageRouteState previousState)
        {
            return !currentState.Equals(previousState);
        }

        public Task PageRouteTabChanged(PageRoutes pageRoute)
        {
            // The route is dispatched before navigating, so the store already holds the selected
            // tab when the destination page loads.
            Dispatcher.Dispatch(new SetPageRouteAction(pageRoute));
            return Services.App.NavigateToPageAsync(pageRoute.GetDestination());
        }
    }
}
