/*
 * Pairs a compliance item with its verification status and an optional linked entity. ProtoInclude
 * 100 lets protobuf carry the subclass in its place.
 */
using Prilaren.Abstractions.Enums;
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos
{
	[ProtoContract]
	[ProtoInclude(100, typeof(ComplianceReferenceBoxModel))]
	public class ComplianceVerificationDto : IComplianceVerification
	{
		[ProtoMember(1)] public ComplianceItem ItemName { get; set; }
		[ProtoMember(2)] public VerificationStatus Status { get; set; }
		[ProtoMember(3)] public Guid? LinkedEntityId { get; set; }
	}
}
