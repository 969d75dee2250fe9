/*
 * Protobuf-serialisable list of file sections plus an init-only SharePoint link.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Web;

[ProtoContract]
public class FileCategoryCollectionDto
{
    [ProtoMember(2)]
    public List<FileSectionDto> FileSections { get; set; } = new();
    [ProtoMember(1)]
    public string? SharepointLink { get; init; }
}
