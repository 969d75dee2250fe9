/*
 * Returns a set of compliance items, and the HashSet drops any duplicate item.
 */
using Prilaren.Abstractions.Enums;
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos
{
	[ProtoContract]
	public class ComplianceBatchResponseDto
	{
		[ProtoMember(1)]
		public required HashSet<ComplianceItem> Items { get; init; }
	}
}
