/*
 * Protobuf contract for an identity verification result: request identifiers, the verification
 * type and status, a requested date, an optional stored-file reference and file name, and identity
 * details such as names, birth date, licence, card or travel document numbers and gender.
 */
namespace Prilaren.Abstractions.Dtos
{
	#region Using Directives

	#endregion

	[ProtoContract]
	public class RapidIdResponseDto
	{
		[ProtoMember(1)]
		public string RapidId { get; init; }

		[ProtoMember(2)]
		public string RequestId { get; init; }

		[ProtoMember(3)]
		public string OriginatingAgencyCode { get; init; }

		[ProtoMember(4)]
		public string ActivityId { get; init; }

		/// <summary>
		/// Type and Status are the Forms enums and can be set after construction, while the request
		/// identifiers above are init-only.
		/// </summary>
		[ProtoMember(5)]
		public Forms.RapidIdVerificationType Type { get; set; }

		[ProtoMember(6)]
		public Forms.RapidIdStatus Status { get; set; }

		[ProtoMember(7)]
		public DateTime? DateRequested { get; set; }

		/// <summary>
		/// The SharePoint fields, file name and birth date are nullable; the remaining strings are
		/// not annotated as nullable.
		/// </summary>
		[ProtoMember(8)]
		public string? SharePointId { get; set; }

		[ProtoMember(9)]
		public string? SharePointLink { get; set; }

		[ProtoMember(10)]
		public string? FileName { get; set; }

		[ProtoMember(11)]
		public string? BirthDate { get; set; }

		[ProtoMember(12)]
		public string GivenName { get; set; }

		[ProtoMember(13)]
		public string MiddleName { get; set; }

		[ProtoMember(14)]
		public string FamilyName { get; set; }

		[ProtoMember(15)]
		public string ExpiryDate { get; set; }

		[ProtoMember(16)]
		public string StateOfIssue { get; set; }

		[ProtoMember(17)]
		public string LicenceNumber { get; set; }

		[ProtoMember(18)]
		public string CardNumber { get; set; }

		[ProtoMember(19)]
		public string CountryOfIssue { get; set; }

		[ProtoMember(20)]
		public string TravelDocumentNumber { get; set; }

		[ProtoMember(21)]
		public string Gender { get; set; }
	}
}
