/*
 * Holds the current JSON web token: reports whether one exists, clears it, opens a TokenDto, and
 * exposes the user's claims and an optional authorization header.
 */
using Prilaren.Abstractions.Dtos;
using Microsoft.IdentityModel.JsonWebTokens;
using System.Net.Http.Headers;
using System.Security.Claims;

namespace Prilaren.Client.Interfaces;

public interface IJwtStore
{
	bool HasToken { get; }
	void ClearToken();
	JsonWebToken OpenToken(TokenDto token);
	AuthenticationHeaderValue? HeaderValue { get; }
	ClaimsPrincipal GetCurrentUser();
}
