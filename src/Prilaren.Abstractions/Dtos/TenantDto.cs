/*
 * Protobuf wrapper holding one GarraVio value as Company.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos;

[ProtoContract]
public class TenantDto
{
	[ProtoMember(1)]
	public GarraVio Company { get; set;}
}
