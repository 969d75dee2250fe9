/*
 * Base contact record for a debtor, serialized by protobuf with its ReviveDebtorDto subtype under
 * tag 1 and its own fields numbered from 100.
 */
namespace Prilaren.Abstractions.Dtos
{
	#region Using Directives

	#endregion

	[ProtoContract]
    [ProtoInclude(1, typeof(ReviveDebtorDto))]
	public class ReviveContactDto
	{
		#region The basics

		[ProtoMember(100)]
		public IdDto Id { get; init; } = new();

		[ProtoMember(107)]
		public string FirstName { get; set; }

		[ProtoMember(108)]
		public string LastName { get; set; }

		/// <summary>
		/// Joins with one space, so a null last name leaves a trailing space: "Ann" + " " + null
		/// gives "Ann ".
		/// </summary>
		public string FullName() => FirstName + " " + LastName;

		[ProtoMember(101)]
		public string Email { get; set; }

		[ProtoMember(103)]
		public string Consultant { get; init; }

		[ProtoMember(104)]
		public string PhoneNumber { get; set; }

		[ProtoMember(105)]
		public DateTime DateSetActive { get; init; }

		[ProtoMember(106)]
		public string PostCode { get; set; }

		[ProtoMember(109)]
		public List<NoteDto> Notes { get; init; } = new();

		#endregion
	}
}
