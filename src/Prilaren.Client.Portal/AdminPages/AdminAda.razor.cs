/*
 * Shows users in the css or admin role a DebtorList bound to the page's AdaViewModel, and
 * refreshes that view model each time the page's parameters are set.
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
[Route("/admin/ada/debt-agreements")]
public class AdminAda : BaseBlazorPage<AdaViewModel>
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<DebtorList>(0);
        __builder.AddComponentParameter(1, "BindingContext", BindingContext);
        __builder.CloseComponent();
    }

    [Parameter] public string Type { get; set; }

    /// <summary>
    /// Blazor renders the page again once the returned refresh task completes.
    /// </summary>
    protected override Task OnParametersSetAsync() => BindingContext.RefreshCommand.ExecuteAsync();
}
