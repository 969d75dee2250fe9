/*
 * Response holding CntId, ClnFldId and a required AbsoluteUri under fixed JSON names; MeetingId
 * lacks a ProtoMember, so only JSON carries it, not protobuf.
 */
using System.Text.Json.Serialization;
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos;

[ProtoContract]
public class AddContactResponseDto
{
    [ProtoMember(1)]
    [JsonPropertyName("CntId")]
    public int CntId { get; init; }

    [ProtoMember(2)]
    [JsonPropertyName("ClnFldId")]
    public int ClnFldId { get; init; }

    [ProtoMember(3)]
    [JsonPropertyName("AbsoluteUri")]
    public required string AbsoluteUri { get; init; }

    [JsonPropertyName("MeetingId")]
    public string? MeetingId { get; init; }
}
