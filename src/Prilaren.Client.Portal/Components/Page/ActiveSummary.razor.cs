/*
 * Code-behind for a Razor component that takes a Summary from its parent and gets its services
 * injected by the framework.
 */
using Prilaren.Client.Extensions;
using Prilaren.Client.Portal.Pages;
using Prilaren.Client.Services;

using Jacko1394.Extensions;

using Microsoft.AspNetCore.Components;

using MudBlazor;


namespace Prilaren.Client.Portal.Components.Page
{
    public partial class ActiveSummary
    {
        /// <summary>
        /// Filled by dependency injection after construction, so it is still null inside a
        /// constructor.
        /// </summary>
        [Inject] private AllServices services { get; set; }
        /// <summary>
        /// Set by the parent component; it stays null if the parent omits it.
        /// </summary>
        [Parameter] public Summary BindingContext { get; set; }
    }
}
