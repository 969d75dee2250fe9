/*
 * Holds one country entry: its required id and name, and an optional code.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos
{
	[ProtoContract]
	public class CountryDto
	{
		[ProtoMember(1)] public required int ClnFLdDACntryLstId { get; init; }
		[ProtoMember(2)] public required string Name { get; init; }
		[ProtoMember(3)] public string? DualCode { get; init; }
	}
}
