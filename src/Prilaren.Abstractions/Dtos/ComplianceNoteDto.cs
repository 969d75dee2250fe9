/*
 * Holds one compliance note: its text, author and UTC time, all required at construction, plus an
 * optional verification status.
 */
using Prilaren.Abstractions.Enums;
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos
{
	[ProtoContract]
	public class ComplianceNoteDto
	{
		[ProtoMember(1)] public required string Text { get; init; }
		[ProtoMember(2)] public VerificationStatus? Status { get; init; }
		[ProtoMember(3)] public required string MadeBy { get; init; }
		[ProtoMember(4)] public required DateTime DateTimeUtc { get; init; }
	}
}
