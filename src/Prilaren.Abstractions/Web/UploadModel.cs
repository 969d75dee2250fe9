/*
 * Protobuf-serialisable group of SharePoint uploads under a title, description and identifier;
 * only the identifier can change after initialisation.
 */
using System.Collections.Generic;
using ProtoBuf;
using Humanizer;

namespace Prilaren.Abstractions.Web;

[ProtoContract]
public class UploadModel
{
    /// <summary>
    /// Init-only, so the list object stays fixed while entries are added or removed in place.
    /// </summary>
    [ProtoMember(1)]
    public List<SharePointUpload> Files { get; init; } = new();

    [ProtoMember(2)]
    public string? Identifier { get; set; }

    [ProtoMember(3)]
    public string? Description { get; init; }

    [ProtoMember(4)]
    public string Title { get; init; } = string.Empty;
}
