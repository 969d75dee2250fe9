/*
 * Tests the summary's repayment calculator on a bunit host with the services the program
 * registers. The shared data store is seeded with 1,000 remaining, paid at 100 a fortnight and due
 * in 140 days. The first test drives the rendered control through its numeric field and date
 * picker. The others call RepaymentCalculatorViewModel from the container directly.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Portal.Controls;
using Prilaren.Client.ViewModels;

namespace Prilaren.Client.Portal.Tests;

/// <summary>The summary's repayment calculator, through RepaymentCalculatorViewModel as the program joins it.</summary>
public sealed class RepaymentCalculatorTests : IAsyncLifetime
{
    private readonly BunitContext ctx = Portal.Host("http://127.0.0.1:9");

    /// <summary>
    /// Seeds the data store in the constructor, before any test resolves the view model or renders
    /// the control.
    /// </summary>
    public RepaymentCalculatorTests()
    {
        // $1,000 left at $100 a fortnight, due to finish in ten fortnights.
        ctx.Services.GetRequiredService<ReviveDataStoreDto>().Summary = new SummaryDto
        {
            BalanceRemaining = 1000,
            PaymentFrequencyAmount = 100,
            PaymentFrequency = Frequency.F,
            DateToComplete = DateTime.Today.AddDays(140)
        };
    }

    public Task InitializeAsync() => Task.CompletedTask;

    public async Task DisposeAsync() => await ctx.DisposeAsync();

    [Fact]
    public async Task Changing_the_payment_moves_the_finish_date_and_says_how_far_from_the_expected_one()
    {
        // The layout holds the popover provider the date picker needs.
        ctx.Render<MudPopoverProvider>();
        var page = ctx.Render<RepaymentCalculator>();
        var field = page.FindComponent<MudNumericField<double?>>();

        // Halving the payment to 50 doubles the count from 10 to 20 fortnights, so the finish
        // moves to 280 days, exceeding the expected date by 10 fortnights.
        await page.InvokeAsync(() => field.Instance.ValueChanged.InvokeAsync(50));

        Assert.Equal(DateTime.Today.AddDays(280), page.FindComponent<MudDatePicker>().Instance.Date);
        Assert.Contains("You will exceed your expected finish date by 10 fortnights", page.Markup);

        // At 200 a fortnight, 1000 takes 5 payments, or 70 days, which is 5 fortnights ahead of
        // the 10 expected.
        await page.InvokeAsync(() => field.Instance.ValueChanged.InvokeAsync(200));

        Assert.Equal(DateTime.Today.AddDays(70), page.FindComponent<MudDatePicker>().Instance.Date);
        Assert.Contains("You will finish ahead of time by 5 fortnights", page.Markup);
        Assert.Equal(200, page.FindComponent<MudSlider<double>>().Instance.Value);

        // 300 takes four payments; the date they give, reported back by the picker, keeps 300 (not 250).
        await page.InvokeAsync(() => field.Instance.ValueChanged.InvokeAsync(300));
        var picker = page.FindComponent<MudDatePicker>().Instance;
        // 1000 / 300 rounds up to 4 payments, or 56 days. Feeding that date back must not
        // recompute the payment as 1000 / 4 = 250.
        await page.InvokeAsync(() => picker.DateChanged.InvokeAsync(picker.Date));
        Assert.Equal(300, field.Instance.Value);
    }

    [Fact]
    public void A_chosen_finish_date_sets_the_payment_rounded_up_to_the_cent()
    {
        var vm = ctx.Services.GetRequiredService<RepaymentCalculatorViewModel>();

        // Three fortnights give 1000 / 3 = 333.333..., which is rounded up to 333.34.
        vm.ChangeCalendar(DateTime.Today.AddDays(3 * 14));
        Assert.Equal(333.34, vm.RepaymentAmountAdjuster);
        Assert.Equal(DateTime.Today.AddDays(3 * 14), vm.RepaymentDateAdjuster);

        // A cleared date leaves the payment; a date inside one period pays it all at once.
        vm.ChangeCalendar(null);
        Assert.Equal(333.34, vm.RepaymentAmountAdjuster);
        // Three days is less than one fortnight, so the whole 1000 becomes a single payment.
        vm.ChangeCalendar(DateTime.Today.AddDays(3));
        Assert.Equal(1000, vm.RepaymentAmountAdjuster);
    }

    [Fact]
    public void No_payment_gives_no_finish_date()
    {
        var vm = ctx.Services.GetRequiredService<RepaymentCalculatorViewModel>();

        // A null payment gives zero payments left, no finish date and not overdue.
        vm.RepaymentAmountAdjuster = null;

        Assert.Equal(0, vm.PaymentsLeft);
        Assert.Null(vm.RepaymentDateAdjuster);
        Assert.False(vm.Overdue);
    }
}
