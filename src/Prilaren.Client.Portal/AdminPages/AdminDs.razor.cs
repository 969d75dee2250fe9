/*
 * At /admin/informal-agreements, shows users in the cssds or admin role a DebtorList bound to the
 * page's DsViewModel, refreshed whenever parameters are set.
 */
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Portal.Pages;
using Prilaren.Client.Portal.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Prilaren.Client.Portal.AdminPages;

[Authorize(Roles = "cssds,admin")]
[Layout(typeof(AdminLayout))]
[Route("/admin/informal-agreements")]
public class AdminDs : BaseBlazorPage<DsViewModel>
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<DebtorList>(0);
        __builder.AddComponentParameter(1, "BindingContext", BindingContext);
        __builder.CloseComponent();
    }

    /// <summary>
    /// Blazor renders the page again after the returned refresh task finishes.
    /// </summary>
    protected override Task OnParametersSetAsync() => BindingContext.RefreshCommand.ExecuteAsync();
}
