/*
 * Protobuf-serialisable section of files grouped under one category and identifier, with a title,
 * description and required flag.
 */
using Prilaren.Abstractions.Forms;
using ProtoBuf;

namespace Prilaren.Abstractions.Web;

[ProtoContract]
public class FileSectionDto
{
    [ProtoMember(1)]
    public string Title { get; set; }
    [ProtoMember(2)]
    public FileTypeCategory Category { get; init; }
    [ProtoMember(3)]
    public string? CategoryIdentifier { get; init; }
    [ProtoMember(4)]
    public bool? IsRequired { get; set; }
    [ProtoMember(5)]
    public List<FileDto> Files { get; set; } = new();
    [ProtoMember(6)]
    public string? Description { get; set; }
}

/// <summary>
/// Has no ProtoContract, so unlike the section it is not set up for protobuf; it pairs the category
/// with its identifier.
/// </summary>
public class FileIdentifierDto
{
    public FileTypeCategory Category { get; init; }
    public string? CategoryIdentifier { get; init; }
}
