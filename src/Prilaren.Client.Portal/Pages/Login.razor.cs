/*
 * Code-behind for the login page. It picks the logo by hosting environment, refreshes
 * BindingContext whenever parameters are set, and turns Enter key presses into login or two-factor
 * completion calls.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Portal.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
#pragma warning disable CS1998

namespace Prilaren.Client.Portal.Pages;

public partial class Login
{
    [Inject] private IWebAssemblyHostEnvironment env { get; set; }
    private string Logo { get; set; } = "img/logo.png";

    protected override void OnInitialized()
    {
        // Any environment other than Production, for example Development or Staging, shows the
        // alternate logo.
        if (!env.IsProduction())
        {
            Logo = "img/logo-tertiary.png";
        }
    }
    
    protected override async Task OnParametersSetAsync()
    {
        // The refresh runs on every parameter update, not only the first, and finishes before the
        // base call.
        await BindingContext.RefreshCommand.ExecuteAsync();
        await base.OnParametersSetAsync();
    }

    private async Task Enter(KeyboardEventArgs e)
    {
        if (e.Key == "Enter")
        {
            await BindingContext.PerformLogin();
        }
    }

    private async void EnterCode(KeyboardEventArgs e)
    {
        // Only the Enter key submits the code; other keys do nothing here.
        if (e.Key == "Enter")
        {
            await BindingContext.FinishTwoFA();
        }
    }
}
