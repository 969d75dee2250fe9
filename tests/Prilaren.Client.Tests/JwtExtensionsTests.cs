/*
 * Checks the JwtExtensions claim readers against principals built from real JWT payloads. The id
 * needs sub in the 32-digit N Guid format, while the department id takes any Guid format. Numeric
 * claims read from JSON numbers or strings and give null when the text doesn't parse or the value
 * overflows the target type.
 */
using System.Security.Claims;
using Microsoft.IdentityModel.JsonWebTokens;
using Prilaren.Client.Extensions;

namespace Prilaren.Client.Tests;

public class JwtExtensionsTests
{
    // Read a token the way the portal's auth provider does: JWT claims, "name" and "role" types.
    static ClaimsPrincipal Principal(string payloadJson)
    {
        // CreateToken on a JSON payload makes an unsigned token, and ReadJsonWebToken parses it
        // back so the claims come out typed as the handler types them.
        var handler = new JsonWebTokenHandler();
        var jwt = handler.ReadJsonWebToken(handler.CreateToken(payloadJson));
        return new ClaimsPrincipal(new ClaimsIdentity(jwt.Claims, "Identity.Application", "name", "role"));
    }

    /// <summary>
    /// The hyphenated Guid used in the rows below; the first row carries the same value without
    /// hyphens.
    /// </summary>
    const string Id = "0f8fad5b-d9cb-469f-a165-70867728950e";

    [Theory]
    [InlineData("""{"sub":"0f8fad5bd9cb469fa16570867728950e"}""", true)]
    [InlineData($$"""{"sub":"{{Id}}"}""", false)]  // hyphenated "D" format is not accepted
    [InlineData("""{"name":"Ann"}""", false)]
    public void IdRequiresSubInGuidNFormat(string payload, bool found) =>
        Assert.Equal(found ? Guid.Parse(Id) : null, Principal(payload).GetId());

    [Fact]
    public void DepartmentIdAcceptsAnyGuidFormat() =>
        Assert.Equal(Guid.Parse(Id), Principal($$"""{"dwcd":"{{Id}}"}""").GetDepartmentId());

    [Fact]
    public void NumericClaimsParseFromJsonNumbersOrStrings()
    {
        // 3000000000 is above int.MaxValue (2147483647), so ccid is expected to read as a long,
        // while the "7" string reads as an int.
        var user = Principal("""{"cntId":42,"clnFldId":"7","ccid":3000000000}""");
        Assert.Equal((42, 7, 3000000000L), (user.GetCntId(), user.GetClnFldId(), user.GetCreditorCompanyId()));
    }

    [Fact]
    public void ClaimsThatDoNotParseGiveNull()
    {
        // The same 3000000000 under clnFldId overflows an int, and "abc" and "x1" don't parse. All
        // three give null rather than throwing.
        var user = Principal("""{"cntId":"abc","clnFldId":3000000000,"ccid":"x1"}""");
        Assert.Equal((null, null, null), (user.GetCntId(), user.GetClnFldId(), user.GetCreditorCompanyId()));
    }
}
