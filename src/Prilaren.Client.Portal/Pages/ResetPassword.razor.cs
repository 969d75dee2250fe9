/*
 * A reset page in the login layout, reached at /reset/{ResetLinkParameter}. It passes the link
 * segment into its binding context, refreshes that context whenever parameters are set, and starts
 * a login when Enter is pressed.
 */
using Prilaren.Client.Portal.FormViewModels;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Portal.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Prilaren.Client.Portal.Pages;

[Layout(typeof(LoginLayout))]
[Route("/reset/{ResetLinkParameter}")]
public partial class ResetPassword
{
    /// <summary>
    /// This parameter can only be written, and its value goes straight to the binding context.
    /// Blazor sets parameters before OnParametersSetAsync, so the refresh sees the new link.
    /// </summary>
    [Parameter]
    public string ResetLinkParameter
    {
        set => BindingContext.ResetLinkParameter = value;
    }

    protected override async Task OnParametersSetAsync()
    {
        await BindingContext.RefreshCommand.ExecuteAsync();
        await base.OnParametersSetAsync();
    }

    private async Task Enter(KeyboardEventArgs e)
    {
        // Every key except Enter is ignored.
        if (e.Key == "Enter")
        {
            await BindingContext.PerformLogin();
        }
    }
}
