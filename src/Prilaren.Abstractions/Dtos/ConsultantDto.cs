/*
 * Holds a consultant's contact details for protobuf transport, and the debugger shows each
 * instance as its id and full name.
 */
using ProtoBuf;
using System.Diagnostics;
using System.Reflection.PortableExecutable;

namespace Prilaren.Abstractions.Dtos
{
	[ProtoContract]
	[DebuggerDisplay("{ConsultantUserId}: {FullName}")]
	public class ConsultantDto
	{
		[ProtoMember(1)] public string? Email { get; init; }
		[ProtoMember(2)] public string? FullName { get; init; }
		[ProtoMember(3)] public string? Phone { get; set; }
		[ProtoMember(4)] public string? MeetingLink { get; set; }

		/// <summary>
		/// Has no ProtoMember, so the id is lost when the object is sent over protobuf.
		/// </summary>
		public int ConsultantUserId { get; init; }
	}
}
