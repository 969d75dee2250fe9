/*
 * Bundles a contact, a list of TransactionDto and a SummaryDto, each starting as a new empty
 * object, with an optional Tenant for protobuf transport.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos;

[ProtoContract]
public class TransactionPdfRequestDto
{
	[ProtoMember(1)]
	public ContactDto                   Contact      { get; init; } = new();
	[ProtoMember(2)]
	public List<TransactionDto> Transactions { get; init; } = new();
	[ProtoMember(3)]
	public SummaryDto                   Summary      { get; init; } = new();
	[ProtoMember(4)]
	public GarraVio?                Tenant       { get; init; }
}
