// Stand-in for the portal's backend server, which is not part of this project: issues the signed
// JWTs the portal opens (claims as JwtExtensions and ReviveAuthProvider read them) and checks the
// bearer token on calls that need a signed-in user.

using System.Security.Claims;
using System.Text;
using Grpc.Core;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using ProtoBuf.Grpc;
using CallContext = ProtoBuf.Grpc.CallContext;

namespace Prilaren.Backend;

public sealed class TokenService
{
    private readonly JsonWebTokenHandler _handler = new();
    private readonly SigningCredentials _credentials;
    private readonly TokenValidationParameters _validation;
    private readonly string _issuer;
    private readonly string _audience;
    private readonly TimeSpan _lifetime;
    private readonly BackendState _state;

    public TokenService(IConfiguration config, BackendState state)
    {
        _state = state;
        var key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(config["Jwt:Key"]
            ?? throw new InvalidOperationException("Jwt:Key is not set.")));
        _issuer = config["Jwt:Issuer"] ?? "PrilarenBackend";
        _audience = config["Jwt:Audience"] ?? "PrilarenClientPortal";
        _lifetime = TimeSpan.FromMinutes(config.GetValue("Jwt:Minutes", 480));
        _credentials = new SigningCredentials(key, SecurityAlgorithms.HmacSha256);
        _validation = new TokenValidationParameters
        {
            ValidIssuer = _issuer,
            ValidAudience = _audience,
            IssuerSigningKey = key,
            ClockSkew = TimeSpan.Zero,
            NameClaimType = "name",
            RoleClaimType = "role"
        };
    }

    /// <summary>A token for the user, with their roles unless others are given.</summary>
    public string Issue(BackendUser user, IEnumerable<string>? roles = null)
    {
        var claims = new List<Claim>
        {
            new("sub", user.Id.ToString("N")),
            new("name", user.DisplayName),
            new("email", user.Email)
        };
        claims.AddRange((roles ?? user.Roles).Select(role => new Claim("role", role)));
        if (user.CntId is { } cntId) claims.Add(new("cntId", cntId.ToString()));
        if (user.ClnFldId is { } clnFldId) claims.Add(new("clnFldId", clnFldId.ToString()));
        if (user.Ccid is { } ccid) claims.Add(new("ccid", ccid.ToString()));
        if (user.Dwcd is { } dwcd) claims.Add(new("dwcd", dwcd.ToString()));

        var now = DateTime.UtcNow;
        return _handler.CreateToken(new SecurityTokenDescriptor
        {
            Subject = new ClaimsIdentity(claims),
            Issuer = _issuer,
            Audience = _audience,
            IssuedAt = now,
            NotBefore = now,
            Expires = now + _lifetime,
            SigningCredentials = _credentials
        });
    }

    /// <summary>
    /// The user named by the call's valid bearer token, and the token's claims; otherwise
    /// Unauthenticated.
    /// </summary>
    public async Task<(BackendUser User, ClaimsIdentity Claims)> RequireUser(CallContext context)
    {
        var header = context.RequestHeaders?.GetValue("authorization");
        const string bearer = "Bearer ";
        if (header is null || !header.StartsWith(bearer, StringComparison.OrdinalIgnoreCase)
            || header.Length == bearer.Length)
        {
            throw new RpcException(new Status(StatusCode.Unauthenticated, "Please sign in."));
        }

        var result = await _handler.ValidateTokenAsync(header[bearer.Length..].Trim(), _validation);
        var sub = result.IsValid ? result.ClaimsIdentity.FindFirst("sub")?.Value : null;
        var user = sub is not null && Guid.TryParseExact(sub, "N", out var id) ? _state.FindById(id) : null;
        if (user is null)
        {
            throw new RpcException(new Status(StatusCode.Unauthenticated,
                "Your sign-in has expired or is not valid. Please sign in again."));
        }
        return (user, result.ClaimsIdentity);
    }

    /// <summary>The signed-in user if the call carries a valid token, else null.</summary>
    public async Task<BackendUser?> TryGetUser(CallContext context)
    {
        if (context.RequestHeaders?.GetValue("authorization") is null)
        {
            return null;
        }
        try
        {
            return (await RequireUser(context)).User;
        }
        catch (RpcException)
        {
            return null;
        }
    }
}
