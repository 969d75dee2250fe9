/*
 * Carries a single UTC timestamp as the response to a compliance check approval.
 */
using Prilaren.Abstractions.Enums;
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos
{
	[ProtoContract]
	public class ApproveComplianceCheckResponseDto
	{
		[ProtoMember(1)] public DateTime DateTimeUtc { get; set; }
	}
}
