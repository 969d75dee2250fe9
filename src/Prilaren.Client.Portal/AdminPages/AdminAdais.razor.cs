/*
 * Shows users in the css or admin role a DebtorList bound to the page's AdaisViewModel, and
 * refreshes that view model each time parameters are set.
 */
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Portal.Pages;
using Prilaren.Client.Portal.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Prilaren.Client.Portal.AdminPages;

[Authorize(Roles = "css,admin")]
[Layout(typeof(AdminLayout))]
[Route("/admin/adais/debt-agreements")]
public class AdminAdais : BaseBlazorPage<AdaisViewModel>
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The list receives the same BindingContext that OnParametersSetAsync refreshes.
        __builder.OpenComponent<DebtorList>(0);
        __builder.AddComponentParameter(1, "BindingContext", BindingContext);
        __builder.CloseComponent();
    }

    protected override Task OnParametersSetAsync() => BindingContext.RefreshCommand.ExecuteAsync();
}
