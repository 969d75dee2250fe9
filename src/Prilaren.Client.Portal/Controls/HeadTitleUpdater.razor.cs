/*
 * Keeps the component in step with navigation by subscribing to NavigationManager.LocationChanged.
 * The starting URI goes through the same location method once the first render finishes. Later
 * navigations reach it through the event-handler overload.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;

namespace Prilaren.Client.Portal.Controls
{
    public partial class HeadTitleUpdater : ComponentBase
    {
        [Inject] protected NavigationManager NavigationManager { get; set; } = null!;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // Removing the handler before adding it means a repeated initialization cannot attach
            // it twice.
            NavigationManager.LocationChanged -= OnLocationChanged;
            NavigationManager.LocationChanged += OnLocationChanged;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);

            if (firstRender)
            {
                // LocationChanged fires only on later navigation, so the starting URI is handled
                // here once.
                await OnLocationChanged(NavigationManager.Uri);
            }
        }

        public void Dispose()
        {
            // Detaches the handler that was attached in OnInitializedAsync.
            NavigationManager.LocationChanged -= OnLocationChanged;
        }

        /// <summary>
        /// The event signature returns void, so this adapter is async void and forwards
        /// args.Location to the string overload.
        /// </summary>
        private async void OnLocationChanged(object sender, LocationChangedEventArgs args)
        {
            await OnLocationChanged(args.Location);
        }

        private async Task OnLocationChanged(string location)
        {
            await Task.Delay(10);
        }
    }
}
