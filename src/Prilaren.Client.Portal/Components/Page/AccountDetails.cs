/*
 * Code-behind for an account details page that only authorized users can open; it receives the
 * account view model to show as a parameter and an injected application service.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Enums;
using Prilaren.Client.Interfaces;
using Prilaren.Client.Portal.Controls;
using Prilaren.Client.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Prilaren.Client.Portal.Components.Page;

[Authorize]
public partial class AccountDetails : ComponentBase
{
    [Inject] private IApplicationService app { get; set; }

    [Parameter] public AccountViewModel BindingContext { get; set; }
}
