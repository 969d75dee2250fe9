using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos;

/// <summary>
/// A model derived from a JSON formatted string<br/>
/// Item is used to to your own database schema, a file is created upon each PDF generation within the MessageReviver.Data. The Description field matches the generated name of the file.
/// </summary>
[ProtoContract]
public class UploadDto
{
	/// <summary>
	/// Number 8 is unused; 9 follows.
	/// </summary>
	[ProtoMember(1)] public string Id              { get; init; }
	[ProtoMember(2)] public string FileName        { get; init; } = string.Empty;
	[ProtoMember(3)] public string Description     { get; init; }
	[ProtoMember(4)] public string DisplayFileName { get; init; }
	[ProtoMember(5)] public string Title           { get; init; } = string.Empty;
	[ProtoMember(6)] public bool   IsDeleted       { get; init; }
	/// <summary>
	/// File bytes go only over protobuf; JSON leaves them out, and the default is empty rather than
	/// null.
	/// </summary>
	[JsonIgnore]
	[ProtoMember(7)] public byte[] Data            { get; init; } = Array.Empty<byte>();

	[ProtoMember(9)] public string Identifier  { get; init; }
}
