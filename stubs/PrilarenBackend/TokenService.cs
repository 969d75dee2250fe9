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
    public string Issue(BackendUser user, IEnumerable<string>? roles = null) => Issue(user, user, roles ?? user.Roles);

    /// <summary>
    /// An admin's token acting as another user (AdminAssumeUserClaims): the admin's own sub, name,
    /// email and roles, with the other user's ids (cntId, clnFldId, ccid, dwcd) and name (dn).
    /// </summary>
    public string IssueAssumed(BackendUser admin, BackendUser assumed) => Issue(admin, assumed, admin.Roles, assumed.DisplayName);

    private string Issue(BackendUser user, BackendUser ids, IEnumerable<string> roles, string? displayName = null)
    {
        var claims = new List<Claim>
        {
            new("sub", user.Id.ToString("N")),
            new("name", user.DisplayName),
            new("email", user.Email)
        };
        claims.AddRange(roles.Select(role => new Claim("role", role)));
        if (ids.CntId is { } cntId) claims.Add(new("cntId", cntId.ToString()));
        if (ids.ClnFldId is { } clnFldId) claims.Add(new("clnFldId", clnFldId.ToString()));
        if (ids.Ccid is { } ccid) claims.Add(new("ccid", ccid.ToString()));
        if (ids.Dwcd is { } dwcd) claims.Add(new("dwcd", dwcd.ToString()));
        if (displayName is not null) claims.Add(new("dn", displayName));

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

    /// <summary>The signed-in user, who must hold the role in their token; otherwise PermissionDenied.</summary>
    public async Task<(BackendUser User, ClaimsIdentity Claims)> RequireRole(CallContext context, string role)
    {
        var signedIn = await RequireUser(context);
        if (!signedIn.Claims.HasClaim("role", role))
        {
            throw new RpcException(new Status(StatusCode.PermissionDenied, $"This needs the {role} role."));
        }
        return signedIn;
    }

    /// <summary>
    /// The user whose data a call is about: the signed-in user, or for an admin acting as a
    /// customer (a token from IssueAssumed) the customer whose clnFldId the token carries.
    /// </summary>
    public async Task<BackendUser> RequireSubject(CallContext context)
    {
        var (user, claims) = await RequireUser(context);
        if (claims.HasClaim("role", "admin") && !user.IsDebtor
            && int.TryParse(claims.FindFirst("clnFldId")?.Value, out var clnFldId)
            && _state.FindByClnFldId(clnFldId) is { } customer)
        {
            return customer;
        }
        return user;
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
