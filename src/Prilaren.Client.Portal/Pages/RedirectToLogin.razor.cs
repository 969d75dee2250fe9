/*
 * Component that, as soon as it initializes, navigates to /login without forcing a full page load
 * and without replacing the current history entry.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Prilaren.Client.Portal.Pages
{
    public class RedirectToLogin : ComponentBase
    {
        [Inject]
        private NavigationManager navigationManager { get; set; }

        protected override void OnInitialized()
        {
            navigationManager.NavigateTo("/login", false, false);
        }
    }
}
