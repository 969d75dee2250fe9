/*
 * Code-behind for the light footer that holds the two footer links, a privacy policy and terms of
 * use, as breadcrumb items.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Prilaren.Client.Portal.Components.Header
{
    public partial class FooterLight
    {
        private List<BreadcrumbItem> FooterRedirects = 
        [
            new("Privacy Policy", "https://harbourline.example/privacy-policy/"),
            new("Terms of Use", "https://harbourline.example/terms-of-use-online-portal-service/"),
        ];
    }
}
