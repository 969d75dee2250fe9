using System.Net;
using System.Text.RegularExpressions;
using Bunit;
using Grpc.Net.Client;
using Grpc.Net.Client.Web;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Prilaren.Backend;
using Prilaren.Client.Interfaces;
using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Portal.FormPages;
using Prilaren.Client.Portal.FormViewModels;
using Prilaren.Client.Portal.Pages;
using Prilaren.Client.Portal.Services;
using Prilaren.Client.Portal.ViewModels;
using Prilaren.Client.Services;

namespace Prilaren.Client.Portal.Tests;

/// <summary>A bunit host with the services ConfigureBlazorServices joins, as Program does.</summary>
public static class Portal
{
    public static BunitContext Host(string backendUrl, bool http11 = false)
    {
        var ctx = new BunitContext();
        ctx.JSInterop.Mode = JSRuntimeMode.Loose;
        ctx.Services.ConfigureBlazorServices(new ConfigurationBuilder().Build(), new ReviveConfig { BackendUrl = backendUrl });
        // bunit's placeholders come before the app's TryAdd: the ones AddAuthorizationCore would add.
        ctx.Services.AddTransient<IAuthorizationService, DefaultAuthorizationService>();
        ctx.Services.AddTransient<IAuthorizationPolicyProvider, DefaultAuthorizationPolicyProvider>();
        if (http11)
        {
            // The portal's channel with the JwtHandler chain, but over HTTP/1.1 (see the report).
            ctx.Services.AddScoped(sp =>
            {
                var jwt = sp.GetRequiredService<JwtHandler>();
                jwt.InnerHandler = new HttpClientHandler();
                return GrpcChannel.ForAddress(backendUrl, new GrpcChannelOptions
                {
                    HttpHandler = new GrpcWebHandler(GrpcWebMode.GrpcWeb, jwt) { HttpVersion = HttpVersion.Version11 }
                });
            });
        }
        return ctx;
    }

    /// <summary>Renders a page with one parameter whose getter is not public.</summary>
    public static IRenderedComponent<T> Render<T>(this BunitContext ctx, string name, object value) where T : IComponent =>
        ctx.Render<T>(b => { b.OpenComponent<T>(0); b.AddComponentParameter(1, name, value); b.CloseComponent(); });
}

// The pages, with their view model in reach: the view models' validators are bound by the pages.
public class LoginPage : Login { public LoginViewModel Vm => BindingContext; }
public class ForgotPage : ForgotPassword { public ForgotViewModel Vm => BindingContext; }
public class ResetPage : ResetPassword { public ResetViewModel Vm => BindingContext; }

// Console.SetOut is process-wide: these tests run alone.
[CollectionDefinition("backend", DisableParallelization = true)]
public class BackendCollection;

/// <summary>A portal host against a fresh backend stand-in in-process, its console captured for codes.</summary>
public abstract class BackendTests : IAsyncLifetime
{
    protected const string Customer = "customer@example.com";
    private readonly TextWriter stdout = Console.Out;
    private readonly StringWriter sent = new();
    private TextWriter console = null!;
    private WebApplication backend = null!;
    protected BunitContext ctx = null!;

    public virtual async Task InitializeAsync()
    {
        Console.SetOut(console = TextWriter.Synchronized(sent));
        backend = BackendProgram.Build("--urls", "http://127.0.0.1:0");
        await backend.StartAsync();
        ctx = Portal.Host(backend.Urls.First(), http11: true);
    }

    public async Task DisposeAsync()
    {
        await ctx.DisposeAsync();
        await backend.StopAsync();
        await backend.DisposeAsync();
        Console.SetOut(stdout);
    }

    /// <summary>The last code or link the stand-in "sent" that matches the pattern's group.</summary>
    protected string Sent(string pattern)
    {
        lock (console) return Regex.Matches(sent.ToString(), pattern).Last().Groups[1].Value;
    }

    /// <summary>Runs a view model's action on the renderer, as the page's event handler would.</summary>
    protected Task Run(Func<Task> action) => ctx.Renderer.Dispatcher.InvokeAsync(action);

    protected T Get<T>() where T : notnull => ctx.Services.GetRequiredService<T>();

    protected IEnumerable<string> Messages => Get<ISnackbar>().ShownSnackbars.Select(s => s.Message);

    /// <summary>Signs a user (the customer unless named) in with password and code, as the login page ends: UserManager.Login.</summary>
    protected async Task SignIn(string email = Customer, string password = "Customer123")
    {
        var account = Get<IAccountClient>();
        await account.StartTwoFactor(new UpdateDetailsRequestDto { Email = email, Password = password });
        var token = await account.Finish2FALogin(new UpdateDetailsRequestDto { Email = email, Number = Sent($@"2FA code for {Regex.Escape(email)}: (\d{{6}})") });
        await Run(() => Get<UserManager>().Login(token));
    }

    /// <summary>Riley, the invited customer, opens the invite link: the setup-login page has sent her phone its code.</summary>
    protected async Task<SetupTwoFactorViewModel> OpenInviteLink()
    {
        var page = ctx.Render<InviteAppForm>("LinkParameter", Sent(@"Invite link for invited@example\.com: \S+/app-form/(\S+)"));
        page.WaitForAssertion(() => Assert.EndsWith("/setup-login", Get<NavigationManager>().Uri), TimeSpan.FromSeconds(30));
        var setup = Get<SetupTwoFactorViewModel>();
        await Run(setup.RefreshCommand.ExecuteAsync);
        return setup;
    }

    /// <summary>Riley, the invited customer, sets up a login from the invite link, as the invite and setup-login pages end.</summary>
    protected async Task SignInInvitedCustomer()
    {
        var setup = await OpenInviteLink();
        setup.TwoFactorCode = Sent(@"Phone verification code for 0498765432 \(invited@example\.com\): (\d{6})");
        setup.AcceptedIdSharingTerms = true;
        await Run(setup.FinishTwoFA);
    }

    /// <summary>Signs the admin in through the login page's view model: email, password, terms and code.</summary>
    protected async Task SignInAsAdmin()
    {
        var login = ctx.Render<LoginPage>().Instance.Vm;
        login.Credentials.Email = "admin@example.com";
        await Run(login.PerformLogin);
        login.Credentials.Password = "Admin1234";
        await Run(login.PerformLogin);
        login.AcceptedCreditorTerms = true;
        login.TwoFactorCode = Sent(@"2FA code for admin@example\.com: (\d{6})");
        await Run(login.FinishTwoFA);
        Assert.EndsWith("/admin/search", Get<NavigationManager>().Uri);
    }

    /// <summary>The app opened at a route: its router lays the page out in MainLayoutRevised.</summary>
    protected IRenderedComponent<App> Open(string route)
    {
        Get<NavigationManager>().NavigateTo(route);
        return ctx.Render<App>();
    }

    protected IRenderedComponent<T> Open<T>(string route) where T : IComponent
    {
        var app = Open(route);
        app.WaitForAssertion(() => app.FindComponent<T>(), TimeSpan.FromSeconds(30));
        return app.FindComponent<T>();
    }
}
