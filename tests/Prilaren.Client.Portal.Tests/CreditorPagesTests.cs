using Bunit;
using Grpc.Core;
using Jacko1394.Extensions;
using MudBlazor;
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Portal.CreditorPages;
using Prilaren.Client.Services;

namespace Prilaren.Client.Portal.Tests;

/// <summary>The creditor partner's pages, in the partner layout, against the backend stand-in.</summary>
[Collection("backend")]
public sealed class CreditorPagesTests : BackendTests
{
    /// <summary>
    /// The creditor account every test signs in as; the password test also logs in with it
    /// directly.
    /// </summary>
    private const string Creditor = "creditor@example.com";

    public override async Task InitializeAsync()
    {
        await base.InitializeAsync();
        // Signing in comes only after the base setup has run, so every test here starts as the
        // creditor.
        await SignIn(Creditor, "Creditor123");
    }

    [Fact]
    public async Task Accounts_list_the_held_accounts_by_partner_after_the_disclaimer_keeping_a_preset_and_exporting_them()
    {
        var app = Open("accounts/debt-agreements");
        // The list shows only after the disclaimer is accepted, so the table is read only once the
        // "I Agree" button has gone.
        app.WaitForAssertion(() => Assert.Contains("I Agree", app.Markup), TimeSpan.FromSeconds(30));
        app.FindAll("button").Single(b => b.TextContent.Trim() == "I Agree").Click();
        app.WaitForAssertion(() => Assert.DoesNotContain("I Agree", app.Markup));

        // Four debtors are expected, two under each partner, and the Partner column shows that the
        // rows are grouped by partner.
        var rows = app.WaitForElements("#debtorTable tbody tr").Select(r => r.TextContent).ToList();
        Assert.Equal(["Sam Customer", "Morgan Lee", "Jess Taylor", "Chris Wong"], app.FindAll("#debtorTable tbody tr a").Select(a => a.TextContent));
        Assert.Contains(app.FindAll("#debtorTable thead th"), h => h.TextContent == "Partner");
        Assert.Equal(2, rows.Count(r => r.Contains("Harbour Bank Credit Card")));
        Assert.Equal(2, rows.Count(r => r.Contains("Harbour Bank Personal Loans")));

        // Saving the columns asks for a preset name in a second dialog.
        app.FindAll("button").First(b => b.TextContent.Trim() == "Edit Columns").Click();
        app.WaitForAssertion(() => app.FindAll(".mud-dialog button").First(b => b.TextContent.Trim() == "Save"), TimeSpan.FromSeconds(30));
        app.FindAll(".mud-dialog button").First(b => b.TextContent.Trim() == "Save").Click();
        app.WaitForAssertion(() => app.FindAll(".mud-dialog button").First(b => b.TextContent.Trim() == "Confirm"), TimeSpan.FromSeconds(30));
        // The name goes into the last text field, the one in the naming dialog, and Confirm is
        // awaited so the preset is stored before it is read back.
        app.FindComponents<MudTextField<string>>().Last().Find("input").Change("Short");
        await app.FindAll(".mud-dialog button").First(b => b.TextContent.Trim() == "Confirm").ClickAsync(new());
        var again = await Get<IAccountClient>().GetDashboardSummary();
        Assert.True(again!.AcceptedDisclaimer);
        // The summary read back shows both the accepted disclaimer and the new preset with its 10
        // fields.
        Assert.Contains(again.CP.ColumnPresets, p => p.Name == "Short" && p.Fields.Count == 10);

        app.FindAll("button").First(b => b.TextContent.Trim() == "Export All").Click();
        // The export opens its URL through an "open" interop call instead of navigating, so the
        // URL is taken from that recorded call.
        app.WaitForAssertion(() => Assert.Single(ctx.JSInterop.Invocations["open"]));
        var url = (string)ctx.JSInterop.Invocations["open"].Single().Arguments[0]!;
        var csv = await new HttpClient().GetStringAsync(url);
        // Five lines match a header plus the four listed debtors, and a debtor not in the list is
        // left out.
        Assert.Equal(5, csv.Trim().Split('\n').Length);
        Assert.DoesNotContain("Robin Hart", csv);
    }

    /// <summary>The named debtor's summary, opened from the debt agreements list.</summary>
    private async Task<IRenderedComponent<App>> OpenSummary(string debtor)
    {
        var app = Open("accounts/debt-agreements");
        var name = app.WaitForElements("#debtorTable tbody tr a").First(a => a.TextContent == debtor);
        await name.ClickAsync(new());
        // Clicking a name leads to a triggerClick interop call. Once that call is seen, the
        // summary route is opened fresh and that render is returned.
        app.WaitForAssertion(() => Assert.NotEmpty(ctx.JSInterop.Invocations["triggerClick"]), TimeSpan.FromSeconds(30));
        return Open("debtor-summary");
    }

    [Fact]
    public async Task Debtor_summary_shows_the_debtors_figures()
    {
        var summary = await OpenSummary("Sam Customer");

        // The money figures are matched in the format ToStringMoney gives with the same separator
        // and format string, so the check follows the page's own formatting.
        summary.WaitForAssertion(() => Assert.All(new[] { "QLD 4817/25/1", 6900m.ToStringMoney(" - ", "C2"), "Hours cut at work in 2025", 1950m.ToStringMoney(" - ", "C2") },
            figure => Assert.Contains(figure, summary.Markup)), TimeSpan.FromSeconds(30));
    }

    [Fact]
    public async Task Debtor_summary_charts_the_expected_balance_at_the_plans_even_rate_up_to_this_month()
    {
        // Morgan's plan: 9,000 from 1 April 2025 to completion on 1 March 2028, 1,065 days.
        var summary = await OpenSummary("Morgan Lee");
        // The "Expected" series is read off the chart component's items, not the markup, so its
        // points can be compared as numbers.
        IReadOnlyList<Abstractions.Creditor.ChartPoint> Expected() => summary.FindComponents<ApexCharts.ApexPointSeries<Abstractions.Creditor.ChartPoint>>()
            .Single(s => s.Instance.Name == "Expected").Instance.Items.ToList();
        // The last expected point must be this month. Its value is 9,000 less the number of points
        // times the monthly rate, rounded and never below zero. The rate is 9,000 over
        // 1,065/30.4167 ≈ 35.01 months, about 257.04 a month, so after 12 points the value would
        // be 9,000 − 3,084.5 ≈ 5,915.
        summary.WaitForAssertion(() => Assert.Equal(DateTime.Today.ToString("MMM yy"), Expected()[^1].X), TimeSpan.FromSeconds(30));
        Assert.Equal(Math.Max(0, Math.Round(9000m - Expected().Count * 9000m / (1065 / 30.4167m), 0)), Expected()[^1].Y);
    }

    [Fact]
    public async Task Debtor_summary_keeps_one_set_of_points_and_renders_without_a_calculated_summary_or_a_debtor()
    {
        await OpenSummary("Morgan Lee");
        var morgan = Get<UserManager>().Store.CP!.CurrentSummary!;
        var summary = ctx.Render<DebtorSummary>(p => p.Add(s => s.Context, morgan));
        int Points() => summary.FindComponents<ApexCharts.ApexPointSeries<Abstractions.Creditor.ChartPoint>>().Single(s => s.Instance.Name == "Expected").Instance.Items.Count();
        var points = Points();

        // Rendering again with the same context must not add a second set of points; the count
        // stays where it was.
        summary.Render(p => p.Add(s => s.Context, morgan));
        Assert.Equal(points, Points());

        // With no calculated summary, the progress section still renders but the Paid Off figure
        // is left out.
        morgan.SummaryCalculated = null;
        summary.Render(p => p.Add(s => s.Context, morgan));
        Assert.Contains("Customer Agreement Progress", summary.Markup);
        Assert.DoesNotContain("Paid Off", summary.Markup);

        // With no current summary in the store, a DebtorSummary rendered without a context shows
        // nothing of Morgan.
        Get<UserManager>().Store.CP!.CurrentSummary = null;
        Assert.DoesNotContain("Morgan", ctx.Render<DebtorSummary>().Markup);
    }

    [Fact]
    public async Task Debtor_summary_shows_the_amount_waived_on_the_account()
    {
        // Morgan's card account: 12,000 owed before the agreement and 6,000 after it.
        var summary = await OpenSummary("Morgan Lee");
        // The 6,000 waived is the 12,000 owed before the agreement less the 6,000 after it, read
        // from the Amount Waived control's value.
        summary.WaitForAssertion(() => Assert.Equal(6000m.ToStringMoney(), summary.FindComponents<Controls.UnderOver>().Single(u => u.Instance.Title == "Amount Waived").Instance.Value), TimeSpan.FromSeconds(30));
    }

    [Fact]
    public async Task Manage_account_changes_the_password()
    {
        var app = Open("manageaccount");
        app.WaitForAssertion(() => app.FindComponent<Account>(), TimeSpan.FromSeconds(30));
        // The last button on the account component opens the password form. Its three text fields
        // are then the old password, the new one and its confirmation, in that order.
        app.FindComponent<Account>().FindAll("button").Last().Click();
        var fields = app.FindComponents<MudTextField<string>>().Select(f => f.Find("input")).ToList();
        fields[0].Change("Creditor123");
        fields[1].Change("Harbour2026");
        fields[2].Change("Harbour2026");

        await app.FindAll("button").Single(b => b.TextContent.Trim() == "Update").ClickAsync(new());

        var account = Get<IAccountClient>();
        // The old password is refused with RpcException and the new one returns the creditor role,
        // which shows the change reached the backend.
        await Assert.ThrowsAsync<RpcException>(() => account.PartialLogin(new LoginDto(Creditor, "Creditor123")));
        Assert.Contains("creditor", (await account.PartialLogin(new LoginDto(Creditor, "Harbour2026"))).Roles);
    }
}
