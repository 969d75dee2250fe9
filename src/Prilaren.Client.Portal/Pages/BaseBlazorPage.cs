/*
 * Page base class with an injected view model of type T. It works like BaseBlazorLayout but
 * derives from ComponentBase, so it wires a re-render command and awaits the setup task for
 * ordinary components.
 */
using Prilaren.Client.ViewModels;
using Microsoft.AspNetCore.Components;
using MvvmHelpers;
using System.Windows;
using MvvmHelpers.Commands;

namespace Prilaren.Client.Portal.Pages
{
    public class BaseBlazorPage<T> : ComponentBase where T : BaseViewModel
    {
        [Inject] protected T BindingContext { get; set; } = null!;

        protected override Task OnInitializedAsync()
        {
            if (BindingContext is BaseAsyncOnCreateViewModel bVM)
            {
                // This lets the view model ask this page to re-render.
                bVM.RunStateHasChanged = new Command(StateHasChanged);
                // Blazor awaits this task in place of the default initialisation and renders again
                // once it completes.
                return bVM.InitSetup;
            }
            else
            {
                return base.OnInitializedAsync();
            }
        }
    }
}
