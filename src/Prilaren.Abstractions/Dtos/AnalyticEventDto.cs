/*
 * Records one analytics event: which event it was, when it happened, and optional text details.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos
{
	[ProtoContract]
	public class AnalyticEventDto
	{
		[ProtoMember(1)] public ReviveEvents Event { get; init; }
		[ProtoMember(2)] public DateTime When { get; init; }
		[ProtoMember(3)] public string? Details { get; init; }
	}
}
