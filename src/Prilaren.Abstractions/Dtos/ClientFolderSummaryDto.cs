/*
 * Collects a client folder's summary for protobuf transport and for CSV or JSON output:
 * circumstances, notes, logs, status history, two-factor events and debt types. The lists start
 * empty, so readers need no null checks.
 */
using CsvHelper.Configuration.Attributes;
using ProtoBuf;
using System.Text.Json.Serialization;

namespace Prilaren.Abstractions.Dtos
{
	[ProtoContract]
	public class ClientFolderSummaryDto
	{
		/// <summary>
		/// CsvHelper's Ignore attribute and the lack of a ProtoMember keep this id out of both CSV
		/// output and protobuf messages.
		/// </summary>
		[Ignore]
		public int ClnFldId { get; init; }

		[ProtoMember(1)] public string Circumstances { get; init; } = string.Empty;
		[ProtoMember(2)] public List<NoteDto> Notes { get; init; } = new List<NoteDto>();
		[ProtoMember(3)] public string? Description { get; init; }
		[ProtoMember(4)] public List<NoteDto> WebLogs { get; init; } = new List<NoteDto>();
		/// <summary>
		/// Sent over protobuf but left out of JSON.
		/// </summary>
		[ProtoMember(5), JsonIgnore] public NoteDto? IefJson { get; init; } = new NoteDto();
		[ProtoMember(6)] public List<NoteDto> StatusHistory { get; init; } = new List<NoteDto>();
		[ProtoMember(14)] public List<AnalyticEventDto> TwoFactorCodes { get; init; } = new List<AnalyticEventDto>();
		[ProtoMember(9)] public string? SecuredDebtTypes { get; init; }
		[ProtoMember(10)] public string? UnsecuredDebtTypes { get; init; }
		[ProtoMember(11)] public string? HardshipReasons { get; init; }
		[ProtoMember(15)] public DateTime? DateAccountCreated { get; set; }
	}
}
