/*
 * Protobuf-serializable invite payload carrying only a Guid identifier as field 1.
 */
namespace Prilaren.Abstractions.Dtos
{
	#region Using Directives

	#endregion

	[ProtoContract]
	public class AppFormInviteDto
	{
		[ProtoMember(1)]
		public Guid Id { get; init; }
	}
}
