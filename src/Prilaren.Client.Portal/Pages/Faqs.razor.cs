/*
 * Shows the FAQ page: on first load it records the current page route, reads a list of FAQs from a
 * JSON resource embedded in the client assembly, and fills the observable FAQs collection the page
 * renders from. The layout's busy flag brackets the load. Opening an FAQ entry sends an analytics
 * event.
 */
#region

using Blazored.LocalStorage;
using Prilaren.Abstractions.UI;
using Humanizer;
using Jacko1394.Extensions;
using Jacko1394.Json;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using MvvmHelpers;
using MudBlazor;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Portal.Models;
using Microsoft.AspNetCore.Components.Web;

#endregion

namespace Prilaren.Client.Portal.Pages;

[Authorize(Roles = "debtor,admin")]
[Route("/faq")]
[Layout(typeof(MainLayoutRevised))]
public partial class Faqs : MainLayoutRevised
{
    [CascadingParameter]
    private MainLayoutRevised MainLayout { get; set; }

    public ObservableRangeCollection<Faq> FAQs { get; } = [];

    protected override void OnInitialized()
    {
        Dispatcher.Dispatch(new Models.PageRouteFlux.SetPageRouteAction(Prilaren.Abstractions.Forms.PageRoutes.Faq));
        base.OnInitialized();
    }

    protected override async Task OnInitializedAsync()
    {
        // Cleared in the finally block, so the busy state ends after both a successful load and a
        // failure.
        MainLayout.IsBusy = true;
        try
        {
            // The STHA solution loads the "THPfaq" resource; any other selected solution loads
            // "faq".
            var stream = Store.FormData.SelectedSolution is Abstractions.ReviveSuggestion.STHA 
                ? GeneralExtensions.GetEmbeddedStream("THPfaq", typeof(ServiceCollectionExtensionsClient).Assembly)
                : GeneralExtensions.GetEmbeddedStream("faq", typeof(ServiceCollectionExtensionsClient).Assembly);
            
            // A null result becomes an empty array, so ReplaceRange then leaves the list empty.
            var faqs = await stream.FromJsonAsync<Faq[]>() ?? [];
            FAQs.ReplaceRange(faqs);
        }
        catch (Exception ex)
        {
            // On failure FAQs keeps its prior contents.
            Services.Logger.LogError(ex, "FAQs OnInitializedAsync Error: ");
            await Services.App.DisplayMessage(ex);
        }
        finally
        {
            MainLayout.IsBusy = false;
        }

        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Completes at once without calling the base implementation.
    /// </summary>
    protected override Task OnAfterRenderAsync(bool firstRender)
    {
        return Task.CompletedTask;
    }


    public void FAQOpened(bool isExpanded)
    {
        if (isExpanded) // Only track when opening, not closing
            Services.SendGAEvent(Abstractions.ReviveEvents.FAQOpen);
    }
}
