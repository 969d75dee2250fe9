/*
 * Holds a client's contact details, assigned consultant and folder statuses, and offers a
 * first-name helper and a filled-in sample contact.
 */
using CsvHelper.Configuration.Attributes;
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos
{
	[ProtoContract]
	public class ContactDto
	{
		[Ignore]
		public int ClnFldId { get; init; }

		[ProtoMember(1)]
		public string? Email { get; set; }

		[ProtoMember(2)]
		public string? FullName { get; set; }

		[ProtoMember(3)]
		public DateTime? DateOfBirth { get; set; }

		[ProtoMember(4)]
		public string? Phone { get; set; }

		[ProtoMember(5)]
		public string? Address { get; set; }

		[ProtoMember(6)]
		public ConsultantDto? Consultant { get; set; }

		[ProtoMember(7)]
		public List<StatusDto> FolderStatuses { get; set; } = new List<StatusDto>();

		/// <summary>
		/// Takes the text before the first space, so "Alex Sample" gives "Alex". A null name gives
		/// an empty string, and so does a name that starts with a space.
		/// </summary>
		public string FirstName()
		{
			return this.FullName?.Split(' ').FirstOrDefault() ?? string.Empty;
		}

		/// <summary>
		/// One shared instance holding sample values, created once per process.
		/// </summary>
		public static readonly ContactDto Default = new ContactDto
		{
			FullName = "Alex Sample",
			Email = "alex.sample@company.example",
			Phone = "07 5550 0100",
			Address = "1/2 Example Street\nSampletown QLD 4000",
			DateOfBirth = new DateTime(1990, 6, 13),
			Consultant = new ConsultantDto
			{
				FullName = "Jordan Example",
				Email = "jordan.example@company.example",
				Phone = "07 5550 0100"
			}
		};
	}
}
