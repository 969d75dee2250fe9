using System.Text;
using Bunit;
using Grpc.Core;
using Jacko1394.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MvvmHelpers.Interfaces;
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Portal.Pages;
using Prilaren.Client.Services;
using Prilaren.Client.ViewModels;

namespace Prilaren.Client.Portal.Tests;

/// <summary>The signed-in customer's pages, inside the layout, against the backend stand-in.</summary>
[Collection("backend")]
public sealed class CustomerPagesTests : BackendTests
{
    public override async Task InitializeAsync()
    {
        await base.InitializeAsync();
        // Signing in comes after the base setup, so every test starts as the customer.
        await SignIn();
    }

    /// <summary>
    /// Logs in with the customer's email up to the two-factor step. A wrong password makes the call
    /// throw RpcException.
    /// </summary>
    private Task<TwoFADto> PartialLogin(string password) => Get<IAccountClient>().PartialLogin(new LoginDto(Customer, password));

    [Fact]
    public async Task Dashboard_shows_the_balance_and_schedules_a_one_time_payment()
    {
        var app = Open("summary");
        app.WaitForAssertion(() => Assert.Contains(6900m.ToStringMoney(), app.Markup));
        var page = app.FindComponent<Summary>().Instance;

        var date = DateTime.UtcNow.Date.AddDays(14);
        page.AdditionalPaymentAmount = 123m;
        // The date is two weeks out and moved to Monday if it falls on a weekend: a Saturday gains
        // two days, a Sunday one. The moved date is also kept in date for the final check.
        page.AdditionalPaymentDate = date = date.AddDays(date.DayOfWeek switch { DayOfWeek.Saturday => 2, DayOfWeek.Sunday => 1, _ => 0 });
        // SetupPayment waits on a confirmation dialog. So it is started without awaiting, Yes is
        // clicked, and only then is the booking awaited.
        var booking = Run(page.SetupPayment);
        app.WaitForElement(".mud-dialog-actions");
        app.FindAll("button").Single(b => b.TextContent.Trim() == "Yes").Click();
        await booking;

        Assert.Contains(page.Payments, p => p.IsOneTimePayment && p.PaymentAmount == 123m && p.PaymentDate == date);
    }

    [Fact]
    public void Creditors_page_lists_the_seeded_creditors()
    {
        var app = Open("creditors");

        app.WaitForAssertion(() => Assert.All(new[] { "Harbour Bank Credit Card", "Southern Cross Personal Loans", "Bright Energy" },
            name => Assert.Contains(name, app.Markup)));
        // The sub-tabs carry their labels.
        Assert.Equal(["Details", "Creditors", "Payments"], app.FindAll(".sub-tab-container .tab-bar-item").Select(t => t.TextContent.Trim()));
    }

    [Fact]
    public async Task Payments_page_downloads_a_pdf_of_the_transactions()
    {
        var page = Open<Payments>("payments");

        await page.InvokeAsync(page.Instance.GetPdfExport);

        // saveAsFile receives the file name and the PDF as base64. Decoded as Latin-1, the PDF's
        // text can be searched for the 1 December 2025 transaction of $300.00.
        var args = ctx.JSInterop.Invocations["saveAsFile"].Single().Arguments;
        Assert.EndsWith(".pdf", (string)args[0]!);
        var pdf = Encoding.Latin1.GetString(Convert.FromBase64String((string)args[1]!));
        Assert.Matches(@"01/12/2025 +\S.* \$300\.00", pdf);
    }

    [Fact]
    public async Task Account_changes_the_password()
    {
        var account = Get<AccountViewModel>();
        account.PasswordOld = "Customer123";
        account.PasswordNew = account.PasswordNewTwo = "NewPassword9";

        // The command is cast to IAsyncCommand so the test can await its completion.
        await Run(((IAsyncCommand)account.ChangePasswordCommand).ExecuteAsync);

        await Assert.ThrowsAsync<RpcException>(() => PartialLogin("Customer123"));
        // The old password now fails and the new one logs in, which shows the change was stored.
        Assert.True((await PartialLogin("NewPassword9")).PhoneNumberConfirmed);
    }

    [Fact]
    public async Task Account_updates_the_phone_with_the_code_sent()
    {
        var account = Get<AccountViewModel>();
        account.ContactDetails.Phone = "0499 111 222";
        await Run(account.StartUpdatePhone);
        // The code is taken from the sent message, which gives the phone without spaces. The six
        // digits it captures become the entered code.
        account.PhoneCode = Sent(@"Phone change code for 0499111222 \(customer@example\.com\): (\d{6})");

        await Run(((IAsyncCommand)account.ChangePhoneCommand).ExecuteAsync);

        Assert.Equal("0499111222", (await Get<IAccountClient>().GetContact())!.Phone);
    }

    [Theory]
    [InlineData("", "Password field blank.")]
    [InlineData("Different99", "New password and Confirm password must match")]
    public async Task Account_refuses_a_blank_or_mismatched_password_without_the_backend(string confirm, string message)
    {
        var account = Get<AccountViewModel>();
        account.PasswordOld = "Customer123";
        account.PasswordNew = "NewPassword9";
        account.PasswordNewTwo = confirm;

        await Run(((IAsyncCommand)account.ChangePasswordCommand).ExecuteAsync);

        Assert.Contains(message, Messages);
        Assert.True((await PartialLogin("Customer123")).PhoneNumberConfirmed);
    }

    [Fact]
    public async Task Rewards_copies_the_referral_link_and_accepts_the_terms()
    {
        var copied = new TaskCompletionSource<object?>();
        // The clipboard write is caught, so the copied link can be awaited with a time limit.
        ctx.JSInterop.SetupVoid("navigator.clipboard.writeText", i => copied.TrySetResult(i.Arguments[0])).SetVoidResult();
        var page = Open<Rewards>("rewards");

        await page.InvokeAsync(page.Instance.CopyLink);

        Assert.StartsWith("https://solutions.example/refer-a-friend?par=", (string?)await copied.Task.WaitAsync(TimeSpan.FromSeconds(30)));
        // Copying the link also records on the backend that the rewards terms were accepted.
        Assert.True((await Get<IAccountClient>().GetDashboardSummary())!.AcceptedRAF);
    }

    [Fact]
    public void Account_page_marks_its_own_tab_as_the_current_one()
    {
        var app = Open("account");

        // Distinct collapses repeated active labels, so the check is that Account is the only
        // active label text.
        app.WaitForAssertion(() => Assert.Equal(["Account"], app.FindAll(".main-tab-bar label.active").Select(tab => tab.TextContent.Trim()).Distinct()));
    }

    [Fact]
    public void A_focused_tab_opens_its_page_on_Enter()
    {
        var app = Open("summary");
        var account = app.WaitForElements(".main-tab-bar label").First(tab => tab.TextContent.Trim() == "Account");

        // Enter on the tab label must navigate the same way a click does.
        account.KeyDown(new KeyboardEventArgs { Key = "Enter" });

        app.WaitForAssertion(() => Assert.EndsWith("/account", Get<NavigationManager>().Uri), TimeSpan.FromSeconds(30));
    }

    [Theory]
    [InlineData("faq", "How do I make an extra payment?")]
    [InlineData("inbox", "You have no new messages.")]
    [InlineData("preaccount", "What happens after I apply?")]
    public void Faq_inbox_and_pre_account_show_their_content(string route, string text)
    {
        // Each route is checked by one line of its content.
        var app = Open(route);

        app.WaitForAssertion(() => Assert.Contains(text, app.Markup));
    }
}
