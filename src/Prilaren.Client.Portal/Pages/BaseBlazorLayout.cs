/*
 * Layout base class with an injected view model of type T. When that view model is a
 * BaseAsyncOnCreateViewModel, it gets a command that re-renders this layout, and its setup task
 * becomes this layout's initialisation.
 */
using Prilaren.Client.ViewModels;
using Microsoft.AspNetCore.Components;
using MvvmHelpers;
using System.Windows;
using MvvmHelpers.Commands;

namespace Prilaren.Client.Portal.Pages
{
    public class BaseBlazorLayout<T> : LayoutComponentBase where T : BaseViewModel
    {
        [Inject] protected T BindingContext { get; set; } = null!;

        protected override Task OnInitializedAsync()
        {
            if (BindingContext is BaseAsyncOnCreateViewModel bVM)
            {
                // This lets the view model request a re-render of the layout that owns it.
                bVM.RunStateHasChanged = new Command(StateHasChanged);
                // Returning the task lets Blazor await the view model's setup and render again
                // once it finishes.
                return bVM.InitSetup;
            }
            else
            {
                return base.OnInitializedAsync();
            }
        }
    }
}
