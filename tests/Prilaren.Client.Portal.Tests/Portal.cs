using System.Net;
using Bunit;
using Grpc.Net.Client;
using Grpc.Net.Client.Web;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Prilaren.Abstractions;
using Prilaren.Client.Portal.FormPages;
using Prilaren.Client.Portal.Pages;
using Prilaren.Client.Portal.Services;
using Prilaren.Client.Portal.ViewModels;

namespace Prilaren.Client.Portal.Tests;

/// <summary>A bunit host with the services ConfigureBlazorServices joins, as Program does.</summary>
public static class Portal
{
    public static BunitContext Host(string backendUrl, bool http11 = false)
    {
        var ctx = new BunitContext();
        ctx.JSInterop.Mode = JSRuntimeMode.Loose;
        ctx.Services.ConfigureBlazorServices(new ConfigurationBuilder().Build(), new ReviveConfig { BackendUrl = backendUrl });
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
