/*
 * At /admin/debt-agreements, shows users in the css or admin role a DebtorList bound to the page's
 * IasViewModel, refreshed whenever parameters are set.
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
[Route("/admin/debt-agreements")]
public class AdminIas : BaseBlazorPage<IasViewModel>
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The fixed sequence numbers 0 and 1 let render diffing match this component across
        // renders.
        __builder.OpenComponent<DebtorList>(0);
        __builder.AddComponentParameter(1, "BindingContext", BindingContext);
        __builder.CloseComponent();
    }

    protected override Task OnParametersSetAsync() => BindingContext.RefreshCommand.ExecuteAsync();
}
