using System.Collections.Generic;
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos;

/// <summary>
///  Return back if their phone is
///  verified or not and boolean if they're
///  member of the super group
/// </summary>
[ProtoContract]
public class TwoFADto
{
	/// <summary>
	/// Protobuf member 1 is unused.
	/// </summary>
	[ProtoMember(2)]
	public bool  PhoneNumberConfirmed    { get; init; }
	[ProtoMember(3)]
	public IList<string> Roles                  { get; init; }
}
