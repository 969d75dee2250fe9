/*
 * On the first render, the page calls the repayment calculator script through the injected
 * services and logs any exception it throws. The base after-render handler then runs either way.
 */
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;

namespace Prilaren.Client.Portal.Pages;

public partial class RepaymentCalculators
{
    [Inject]
    private AllServices services { get; set; }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The script is called only once, and only after the page has rendered, so later renders
        // do not call it again.
        if (firstRender)
        {
            try
            {
                // The inner catch keeps a script failure from reaching the component. The outer
                // finally still runs the base handler if logging throws.
                try
                {
                    await services.Javascript.RepaymentCalculator();
                }
                catch (Exception e)
                {
                    services.Logger.LogError(e, "Income Tax Error");
                }
            }
            finally
            {
                await base.OnAfterRenderAsync(firstRender);
            }
        }
    }
}
