/*
 * Protobuf wrapper carrying a single verification status value.
 */
namespace Prilaren.Abstractions.Dtos
{
	#region Using Directives

	#endregion

	[ProtoContract]
	public class RapidIdStatusDto
	{
		[ProtoMember(1)]
		public Forms.RapidIdStatus Status { get; set; }
	}
}
