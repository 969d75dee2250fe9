/*
 * Reads single claims from a ClaimsPrincipal and converts them to typed values, returning null
 * when the claim is missing or fails to parse. Each accessor looks up a fixed claim type string.
 * The numeric accessors delegate to the private ReadInt and ReadLong helpers, while the two Guid
 * accessors parse inline under different format rules.
 */
using System.Security.Claims;

namespace Prilaren.Client.Extensions;
public static class JwtExtensions
{
	public static string? GetFullName(this ClaimsPrincipal claimsPrincipal)
	{
		return claimsPrincipal.FindFirst("name")?.Value;
	}

	public static string? GetEmail(this ClaimsPrincipal claimsPrincipal)
	{
		return claimsPrincipal.FindFirst("email")?.Value;
	}

	public static Guid? GetId(this ClaimsPrincipal claimsPrincipal)
	{
		var rawSub = claimsPrincipal.FindFirst("sub")?.Value;

		// The "N" format accepts only 32 hex digits with no hyphens or braces, so a hyphenated
		// value in sub yields null.
		if (rawSub is not null && Guid.TryParseExact(rawSub, "N", out var sub))
		{
			return sub;
		}

		// default for Guid? is null, not Guid.Empty.
		return default;
	}

	public static int? GetCntId(this ClaimsPrincipal claimsPrincipal)
	{
		return claimsPrincipal.ReadInt("cntId");
	}

	public static int? GetClnFldId(this ClaimsPrincipal claimsPrincipal)
	{
		return claimsPrincipal.ReadInt("clnFldId");
	}

	public static int? GetEziDebitId(this ClaimsPrincipal claimsPrincipal)
	{
		return claimsPrincipal.ReadInt("eziDebitId");
	}

	public static long? GetHubSpotVID(this ClaimsPrincipal claimsPrincipal)
	{
		return claimsPrincipal.ReadLong("hsVid");
	}

	public static long? GetCreditorCompanyId(this ClaimsPrincipal claimsPrincipal)
	{
		return claimsPrincipal.ReadLong("ccid");
	}

	public static Guid? GetDepartmentId(this ClaimsPrincipal claimsPrincipal)
	{
		string? departmentId = claimsPrincipal.FindFirst("dwcd")?.Value;

		// Unlike GetId, TryParse accepts any standard GUID layout, hyphenated or not.
		if (departmentId is not null && Guid.TryParse(departmentId, out var guid))
		{
			return guid;
		}

		return default;
	}

	/// <summary>
	/// FindFirst takes only the first claim of that type, so duplicates are ignored; values outside
	/// the int range fail TryParse and give null.
	/// </summary>
	private static int? ReadInt(this ClaimsPrincipal claimsPrincipal, string key)
	{
		string? value = claimsPrincipal.FindFirst(key)?.Value;

		if (value is not null)
		{
			if (int.TryParse(value, out int number))
			{
				return number;
			}
		}

		return default;
	}

	private static long? ReadLong(this ClaimsPrincipal claimsPrincipal, string key)
	{
		string? value = claimsPrincipal.FindFirst(key)?.Value;

		if (value is not null)
		{
			if (long.TryParse(value, out long number))
			{
				return number;
			}
		}

		return default;
	}
}
