/*
 * Protobuf request naming a client by ClnFldId with an optional Tenant.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos.LettersOfAuthority;

[ProtoContract]
public class GetClientLoaDto
{
	[ProtoMember(1)]
	public int ClnFldId { get; set; }
	[ProtoMember(2)]
	public GarraVio? Tenant { get; set; }
}
