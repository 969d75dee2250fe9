/*
 * Password reset request with email, token and new password.
 */
namespace Prilaren.Abstractions.Dtos
{
	#region Using Directives

	#endregion

	[ProtoContract]
	public class ResetPasswordDto
	{
		[ProtoMember(1)]
		public string Email { get; init; }

		[ProtoMember(2)]
		public string Token { get; init; }

		/// <summary>
		/// Excluded from JSON output but still written to protobuf as field 3.
		/// </summary>
		[JsonIgnore]
		[ProtoMember(3)]
		public string NewPassword { get; init; }
	}
}
