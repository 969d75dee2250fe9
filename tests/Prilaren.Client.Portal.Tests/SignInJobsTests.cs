/*
 * Drives the portal's sign-in flows end to end against the backend from BackendTests. The flows
 * are password plus SMS code, password reset, invite setup with a changed phone number, wrong
 * password, unknown email, tester login and the account page's redirect when signed out. Each test
 * renders the real page, takes its view model and calls its commands through Run. It reads codes
 * and links from the messages the backend sends by matching Sent against a regex. Being in the
 * "backend" collection means xUnit runs these tests one at a time with others in that collection.
 * Success is judged by the IJwtStore token, its role and the final URI.
 */
using Bunit;
using Grpc.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Interfaces;
using Prilaren.Client.Portal.FormPages;
using Prilaren.Client.Portal.FormViewModels;
using Prilaren.Client.Portal.ViewModels;
using Prilaren.Client.Services;

namespace Prilaren.Client.Portal.Tests;

/// <summary>The sign-in jobs, through the portal's own view models against the backend stand-in.</summary>
[Collection("backend")]
public sealed class SignInJobsTests : BackendTests
{
    /// <summary>
    /// Renders LoginPage only to reach its view model; the email is filled in but nothing is
    /// submitted yet.
    /// </summary>
    private LoginViewModel LoginAs(string email)
    {
        var login = ctx.Render<LoginPage>().Instance.Vm;
        login.Credentials.Email = email;
        return login;
    }

    private void AssertSignedIn(string role)
    {
        var jwt = ctx.Services.GetRequiredService<IJwtStore>();
        Assert.True(jwt.HasToken);
        Assert.True(jwt.GetCurrentUser().IsInRole(role));
        Assert.Equal("http://localhost/summary", ctx.Services.GetRequiredService<NavigationManager>().Uri);
    }

    [Fact]
    public async Task Customer_signs_in_with_password_and_sms_code()
    {
        // Login takes two PerformLogin calls: the first submits the email alone, and the second
        // submits it again once the password is set. The SMS code step follows.
        var login = LoginAs(Customer);
        await Run(login.PerformLogin);
        login.Credentials.Password = "Customer123";
        await Run(login.PerformLogin);

        // The single capture group in the pattern takes the six-digit code out of the message
        // text.
        login.TwoFactorCode = Sent(@"2FA code for customer@example\.com: (\d{6})");
        await Run(login.FinishTwoFA);

        AssertSignedIn("debtor");
    }

    [Fact]
    public async Task Signed_out_the_account_page_sends_to_the_login_page_as_does_a_logout_on_it()
    {
        await Run(Get<UserManager>().RestoreFromLocalStorage);   // as the portal starts, with nothing saved
        var app = Open("account");
        // WaitForAssertion retries until the URI is /login or thirty seconds pass.
        app.WaitForAssertion(() => Assert.Equal("http://localhost/login", Get<NavigationManager>().Uri), TimeSpan.FromSeconds(30));

        await SignIn();
        app = Open("account");
        // Once signed in, the same route renders the Account component instead of redirecting.
        app.WaitForAssertion(() => app.FindComponent<Pages.Account>(), TimeSpan.FromSeconds(30));
        // With navigateToLogin false, the move to /login checked next has to come from the open
        // page reacting to the logout.
        await Run(() => Get<UserManager>().Logout(navigateToLogin: false));
        app.WaitForAssertion(() => Assert.Equal("http://localhost/login", Get<NavigationManager>().Uri), TimeSpan.FromSeconds(30));
    }

    [Fact]
    public async Task Customer_resets_a_forgotten_password()
    {
        var forgot = ctx.Render<ForgotPage>().Instance.Vm;
        forgot.Credentials.Email = Customer;
        await Run(forgot.RequestResetLink);

        // The group takes everything after /reset/ up to the first whitespace, and that becomes
        // the reset page's ResetLinkParameter.
        var link = Sent(@"Password reset link for customer@example\.com: \S+/reset/(\S+)");
        var reset = ctx.Render<ResetPage>("ResetLinkParameter", link).Instance.Vm;
        // The chained assignment gives the password and its confirmation the same value.
        reset.Credentials.Password = reset.Credentials.ConfirmPassword = "NewPassword9";
        await Run(reset.PerformLogin);

        var account = ctx.Services.GetRequiredService<IAccountClient>();
        // The old password must now fail with an RpcException from the gRPC client. The new one
        // must pass the first login step with the phone marked confirmed.
        await Assert.ThrowsAsync<RpcException>(() => account.PartialLogin(new LoginDto(Customer, "Customer123")));
        Assert.True((await account.PartialLogin(new LoginDto(Customer, "NewPassword9"))).PhoneNumberConfirmed);
        Assert.Equal(TwoFactorType.SMS, reset.TwoFaSwitch);
    }

    [Fact]
    public async Task Invited_customer_sets_up_a_login()
    {
        await SignInInvitedCustomer();

        AssertSignedIn("debtor");
    }

    [Fact]
    public async Task Invited_customer_changes_the_phone_number_and_proves_the_new_one()
    {
        // The invite flow starts with the new number sent for verification before any code is
        // entered.
        var setup = await OpenInviteLink();
        setup.ChangePhoneNumber = "0411999888";
        await Run(setup.UpdatePhoneNumber);
        var code = Sent(@"Phone verification code for 0411999888 \(invited@example\.com\): (\d{6})");

        setup.AcceptedIdSharingTerms = true;
        // The wrong code is chosen to differ from the real one, so the failing attempt cannot pass
        // by chance.
        setup.TwoFactorCode = code == "123456" ? "654321" : "123456";
        await Run(setup.FinishTwoFA);
        Assert.Contains(Messages, m => m.Contains("The code is incorrect or has expired."));

        setup.TwoFactorCode = code;
        await Run(setup.FinishTwoFA);
        AssertSignedIn("debtor");
        // The dashboard summary read after sign-in shows the new number was stored, not just
        // verified.
        Assert.Equal("0411999888", (await ctx.Services.GetRequiredService<IAccountClient>().GetDashboardSummary())!.Contact.Phone);
    }

    [Fact]
    public async Task Wrong_password_is_refused_with_a_message()
    {
        var login = LoginAs(Customer);
        await Run(login.PerformLogin);
        login.Credentials.Password = "Wrong12345";
        await Run(login.PerformLogin);

        // A refused password must leave no token behind as well as showing the message.
        Assert.False(ctx.Services.GetRequiredService<IJwtStore>().HasToken);
        Assert.Contains(Messages, m => m.Contains("Incorrect email or password."));
    }

    [Fact]
    public async Task Unknown_email_is_told_no_account_was_found()
    {
        var login = LoginAs("nobody@example.com");
        await Run(login.PerformLogin);

        // An unknown email stops at the first step: the not-found flag is set and no password
        // field is offered.
        Assert.True(login.AccountNotFound);
        Assert.False(login.ShowPasswordField);
    }

    [Fact]
    public async Task Tester_signs_in_as_a_test_customer()
    {
        var login = LoginAs("tester@example.com");
        await Run(login.PerformLogin);
        login.Credentials.Password = "Tester1234";
        await Run(login.PerformLogin);
        // The tester stays on the login page, where the Test Account dialog opens.
        Assert.True(login.ShowTesterUI);
        Assert.DoesNotContain("summary", ctx.Services.GetRequiredService<NavigationManager>().Uri);

        // Picking the DS tenant finishes sign-in as a test customer, whose token email is checked
        // below.
        await Run(() => login.LoginTestFinish(GarraVio.DS));

        AssertSignedIn("debtor");
        Assert.Equal("test.ds@example.com", ctx.Services.GetRequiredService<IJwtStore>().GetCurrentUser().FindFirst("email")?.Value);
    }
}
