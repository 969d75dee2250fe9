/*
 * Authorized page at /loading that, each time its parameters are set, hands control to the
 * injected UserManager's PageNavigation and returns that task as its lifecycle result.
 */
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Controls;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using MudBlazor;
using System.Threading.Tasks;

namespace Prilaren.Client.Portal.Pages;


[Route("/loading")]
[Authorize]
public partial class LoadingTab : ComponentBase
{
    [Inject]
    private UserManager users { get; set; }

    protected override Task OnParametersSetAsync()
    {
        return users.PageNavigation();
    }
}
