/*
 * Protobuf-serialisable record of one uploaded SharePoint item: its id, stored and real names,
 * deletion and folder flags, and link. IsFolder is init-only.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Web;

[ProtoContract]
public class SharePointUpload
{
    [ProtoMember(1)]
    public string? Id { get; set; }

    [ProtoMember(2)]
    public string? RealFileName { get; set; }

    [ProtoMember(3)]
    public string? FileName { get; set; }

    [ProtoMember(4)]
    public bool IsDeleted { get; set; }

    [ProtoMember(5)]
    public bool IsFolder { get; init; }

    [ProtoMember(7)]
    public string? Link { get; set; }
}
