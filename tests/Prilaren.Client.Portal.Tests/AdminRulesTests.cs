/*
 * Checks role rules without rendering any page. One theory builds each admin page's policy from
 * its Authorize attributes and evaluates it for a principal holding one role, much as the router
 * would. The other theory opens a hand-made token carrying the given claims in the JWT store and
 * checks where UserManager.PageNavigation sends that user.
 */
using System.Reflection;
using System.Security.Claims;
using Bunit;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Interfaces;
using Prilaren.Client.Portal.AdminPages;
using Prilaren.Client.Services;

namespace Prilaren.Client.Portal.Tests;

/// <summary>The role rules the admin jobs rest on: who may open each admin page, and where each user lands.</summary>
public class AdminRulesTests
{
    [Theory]
    [InlineData(typeof(Search), "admin", true)]
    [InlineData(typeof(Search), "css", false)]
    [InlineData(typeof(AdminIas), "css", true)]
    [InlineData(typeof(AdminAda), "cssds", false)]
    [InlineData(typeof(AdminDs), "cssds", true)]
    [InlineData(typeof(AdminDs), "css", false)]
    [InlineData(typeof(Engagement), "cst", true)]
    [InlineData(typeof(Sms), "css", false)]
    [InlineData(typeof(Super), "admin", false)]
    [InlineData(typeof(Log), "superuser", true)]
    [InlineData(typeof(AdminPages.Account), "debtor", false)]
    public async Task Admin_pages_open_only_to_their_roles(Type page, string role, bool allowed)
    {
        // As the router's AuthorizeRouteView checks a page: its Authorize attributes, with the
        // authorization services the portal registers.
        var services = new ServiceCollection().AddLogging().AddAuthorizationCore().BuildServiceProvider();
        // All the page's Authorize attributes, including inherited ones, are merged into one
        // policy.
        var policy = await AuthorizationPolicy.CombineAsync(services.GetRequiredService<IAuthorizationPolicyProvider>(),
            page.GetCustomAttributes<AuthorizeAttribute>(inherit: true));
        // "role" is named as the role claim type, so the policy's role checks read the "role"
        // claim; giving an authentication type makes the identity authenticated.
        var user = new ClaimsPrincipal(new ClaimsIdentity([new Claim("role", role)], "Identity.Application", "name", "role"));

        var result = await services.GetRequiredService<IAuthorizationService>().AuthorizeAsync(user, null, policy!);

        Assert.Equal(allowed, result.Succeeded);
    }

    [Theory]
    [InlineData("admin", null, null, "/admin/search")]
    [InlineData("admin", "2003", null, "/summary")]                      // acting as a customer
    [InlineData("admin", null, "501", "/accounts/debt-agreements")]      // acting as a creditor
    [InlineData("debtor", "2001", null, "/summary")]
    public void Each_user_lands_on_their_pages(string role, string? clnFldId, string? ccid, string landing)
    {
        using var ctx = Portal.Host("http://127.0.0.1:9");
        // The subject is new on each run; only the role and the optional acting ids vary between
        // cases.
        var claims = new List<Claim> { new("sub", Guid.NewGuid().ToString("N")), new("role", role) };
        if (clnFldId is not null) claims.Add(new("clnFldId", clnFldId));
        if (ccid is not null) claims.Add(new("ccid", ccid));
        // No signing credentials are given, so the handler makes an unsigned token holding just
        // these claims.
        ctx.Services.GetRequiredService<IJwtStore>().OpenToken(new TokenDto(new JsonWebTokenHandler().CreateToken(
            new SecurityTokenDescriptor { Subject = new ClaimsIdentity(claims) })));

        // The result is discarded; only the navigation it causes is checked.
        _ = ctx.Services.GetRequiredService<UserManager>().PageNavigation();

        Assert.Equal("http://localhost" + landing, ctx.Services.GetRequiredService<NavigationManager>().Uri);
    }
}
