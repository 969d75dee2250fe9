/*
 * Protobuf message with a new phone number and a Code, plus a consent flag that stays settable.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos;

[ProtoContract]
public class ValidateUpdatedDetailsDto
{
	[ProtoMember(1)]
	public string NewPhoneNumber {get; init;}

	[ProtoMember(2)]
	public string Code {get; init;}
	[ProtoMember(3)]
	public bool   IdConsentGranted   { get; set; }
}
