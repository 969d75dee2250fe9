/*
 * Protobuf message carrying a Number, an Email and a Password, each set only during
 * initialisation.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos;

[ProtoContract]
public class UpdateDetailsRequestDto
{
	[ProtoMember(1)]
	public string Number { get; init; }
	[ProtoMember(2)]
	public string Email { get; init; }
	[ProtoMember(3)]
	public string Password { get; init; }
}
