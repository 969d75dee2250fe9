/*
 * Renders the portal's tab container and select option on their own, in a bUnit context with
 * MudBlazor services. The context is disposed after each test.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using MudBlazor.Services;
using Prilaren.Client.Portal.Components;

namespace Prilaren.Client.Portal.Tests;

/// <summary>The portal's own tab and option components, as the pages hold them.</summary>
public sealed class CustomComponentsTests : IDisposable
{
    private readonly BunitContext ctx = new();

    public CustomComponentsTests()
    {
        // Loose mode answers interop calls that were never set up with defaults and still records
        // them, so the interceptor's disconnect can be read from the invocations.
        ctx.JSInterop.Mode = JSRuntimeMode.Loose;
        ctx.Services.AddMudServices();
    }

    public void Dispose() => ctx.Dispose();

    [Fact]
    public void A_clicked_tab_panel_becomes_the_active_one_unless_it_is_disabled_or_filtered_out()
    {
        var changes = new List<int>();
        RenderFragment panels = b =>
        {
            for (var option = 1; option <= 4; option++)
            {
                b.OpenComponent<CustomTabPanel<int>>(0);
                b.AddComponentParameter(1, "Option", option);
                b.AddComponentParameter(2, "Text", $"Tab {option}");
                b.AddComponentParameter(3, "Disabled", option == 4);
                b.CloseComponent();
            }
        };
        // Tab 1 starts active, every change is collected in changes, and the filter matches only
        // option 3.
        var tabs = ctx.Render<CustomTabContainer<int>>(p => p
            .Add(c => c.ActiveTabPanel, 1)
            .Add(c => c.ActiveTabPanelChanged, (int option) => changes.Add(option))
            .Add(c => c.Filter, option => option == 3)
            .Add(c => c.ChildContent, panels));

        // Clicks go to the second, third and fourth tabs. Only the second changes the active
        // panel: the third matches the filter and the fourth is disabled.
        tabs.FindAll(".revive-tab")[1].Click();
        tabs.FindAll(".revive-tab")[2].Click();
        tabs.FindAll(".revive-tab")[3].Click();

        Assert.Equal([2], changes);
        Assert.Equal(["Tab 2"], tabs.FindAll(".revive-tab.active").Select(tab => tab.TextContent));
    }

    [Fact]
    public async Task A_removed_option_disconnects_its_key_interceptor()
    {
        ctx.Render<CustomSelectOption<int>>(p => p.Add(o => o.Option, 1));

        // Disposing the components removes the option, and that must call the key interceptor's
        // disconnect.
        await ctx.DisposeComponentsAsync();

        Assert.NotEmpty(ctx.JSInterop.Invocations["mudKeyInterceptor.disconnect"]);
    }
}
