/*
 * Holds a list of LoaDto rows, a TotalItems count and grouped counts by outcome. Both lists start
 * empty rather than null.
 */
using System.Collections.Generic;
using Prilaren.Abstractions.Creditor;
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos.LettersOfAuthority;

[ProtoContract]
public class LoaTableData
{
	[ProtoMember(1)]
	public List<LoaDto>                 Items   { get; set; } = new();
	[ProtoMember(2)]
	public int                          TotalItems                { get; set; }
	[ProtoMember(3)]
	public List<GroupByCountDto> TotalByOutcomeGrouping { get; init; } = new();
}
