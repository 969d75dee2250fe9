/*
 * Smoke-tests that the portal starts: the Login page renders in the bUnit context built by
 * Portal.Host, and ReviveAuthProvider turns a JWT into a signed-in debtor and back to signed out.
 */
using System.Security.Claims;
using Bunit;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Portal.Pages;
using Prilaren.Client.Portal.Services;

namespace Prilaren.Client.Portal.Tests;

public class PortalStartsTests
{
    [Fact]
    public void Login_page_renders_with_the_apps_own_services()
    {
        // The backend address given is loopback port 9, and the test looks only at the rendered
        // markup.
        using var ctx = Portal.Host("http://127.0.0.1:9");

        var page = ctx.Render<Login>();

        Assert.NotNull(page.Find("input#email"));
        Assert.Contains(page.FindAll("button"), b => b.TextContent.Trim() == "Continue");
    }

    [Fact]
    public void Auth_provider_opens_and_clears_a_token()
    {
        var auth = new ReviveAuthProvider(NullLogger<ReviveAuthProvider>.Instance);
        // The descriptor has no signing credentials, so CreateToken yields an unsigned JWT
        // carrying just sub, name and role.
        var token = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
        {
            Subject = new ClaimsIdentity([new("sub", Guid.NewGuid().ToString("N")), new("name", "Sam Customer"), new("role", "debtor")])
        });

        auth.OpenToken(new TokenDto(token));

        var user = auth.GetCurrentUser();
        Assert.True(auth.HasToken);
        Assert.Equal("Sam Customer", user.Identity!.Name);
        Assert.True(user.IsInRole("debtor"));
        Assert.False(user.IsInRole("admin"));
        // The header is expected to use the Bearer scheme with the raw token as its parameter.
        Assert.Equal("Bearer " + token, auth.HeaderValue.ToString());

        auth.ClearToken();

        Assert.False(auth.HasToken);
        Assert.False(auth.GetCurrentUser().IsInRole("debtor"));
        // After ClearToken the header may be null or have no parameter, and either passes.
        Assert.Null(auth.HeaderValue?.Parameter);
    }
}
