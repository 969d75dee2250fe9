/*
 * Application form layout that derives from MainLayoutRevised and makes its after-render step a
 * no-op that does not call the base.
 */
using Prilaren.Client.Portal.Layouts;
using Microsoft.AspNetCore.Components;

namespace Prilaren.Client.Portal.Pages
{
    public partial class ApplicationForm : MainLayoutRevised
    {
        protected override Task OnAfterRenderAsync(bool firstRender)
        {
            return Task.CompletedTask;
        }

        private bool IsCallPanelOpen { get; set; }
    }
}
