using Prilaren.Abstractions.Enums;
using System.Collections.Generic;
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos
{
	[ProtoContract]
	public class ComplianceReferenceBoxModel : ComplianceVerificationDto
	{
		//For ease of creating a reference in a text area.
		public bool IsShowContainer { get;set; }
		/// <summary>
		/// IsShowContainer above is UI state only and is not serialized. Notes are serialized under
		/// member number 4.
		/// </summary>
		[ProtoMember(4)] public List<ComplianceNoteDto> Notes { get; set; } = new();
	}
}
