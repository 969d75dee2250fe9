using System.Security.Claims;
using System.Text.Json.Serialization;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Exceptions;
using Prilaren.Client.Interfaces;
using Jacko1394.Json;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.IdentityModel.JsonWebTokens;

namespace Prilaren.Client.Portal.Services;

/// <summary>
/// Holds the signed-in user and the bearer header. Both are replaced together by OpenToken and
/// ClearToken.
/// </summary>
public class ReviveAuthProvider : AuthenticationStateProvider, IJwtStore
{
    private readonly ILogger _logger;

    /// <summary>
    /// Signed out, the identity has no authentication type, so IsAuthenticated is false and a plain
    /// [Authorize] refuses; HasToken checks for claims.
    /// </summary>
    private ClaimsPrincipal user =
        new(new ClaimsIdentity());

    public ReviveAuthProvider(ILogger<ReviveAuthProvider> logger)
    {
        _logger = logger;
    }

    public bool HasToken => user.Claims.Any();
    public System.Net.Http.Headers.AuthenticationHeaderValue HeaderValue { get; private set; } = new("Bearer");

    public ClaimsPrincipal GetCurrentUser()
    {
        return user;
    }

    public override Task<AuthenticationState> GetAuthenticationStateAsync()
    {
        return Task.FromResult(new AuthenticationState(user));
    }

    public JsonWebToken OpenToken(TokenDto token)
    {
        var handler = new JsonWebTokenHandler();

        if (handler.CanReadToken(token.Token))
        {
            var jwt = handler.ReadJsonWebToken(token.Token);
            // The header is set before listeners are notified, so components that react to the
            // change already see the new bearer value.
            HeaderValue = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", jwt.EncodedToken);

            // The "name" and "role" claims are mapped so that Identity.Name and IsInRole read from
            // the token's own claim names.
            var identity = new ClaimsIdentity(jwt.Claims, "Identity.Application", "name", "role");
            user = new ClaimsPrincipal(identity);

            // This tells Blazor's authorization components to re-render with the new user.
            NotifyAuthenticationStateChanged(GetAuthenticationStateAsync());

            _logger.LogInformation(
                new { jwt.Typ, jwt.Subject, jwt.Issuer, Audience = jwt.Audiences.FirstOrDefault() }
                    .ToJson());
            return jwt;
        }

        throw new ReviveException($"Unable to read JWT Token: {token.Token}");
    }

    public void ClearToken()
    {
        // This resets to the same signed-out principal used at start, so HasToken becomes false
        // again, and tells Blazor's authorization components, as OpenToken does.
        user = new ClaimsPrincipal(new ClaimsIdentity());
        HeaderValue = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer");
        NotifyAuthenticationStateChanged(GetAuthenticationStateAsync());
    }
}
