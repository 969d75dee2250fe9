/*
 * Wraps a token string for protobuf and JSON and converts implicitly to string.
 */
using System.Text.Json.Serialization;
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos;

[ProtoContract]
public class TokenDto
{
	/// <summary>
	/// Private constructor for serialisers that starts Token as empty.
	/// </summary>
	private TokenDto()
	{
		Token = string.Empty;
	}

	public TokenDto(string token)
	{
		Token = token;
	}

	[ProtoMember(1)]
	[JsonPropertyName("token")]
	public string Token {get; init;}


	public override string ToString() =>
		Token;

	public static implicit operator string(TokenDto tokenDto) =>
		tokenDto.ToString();
}
