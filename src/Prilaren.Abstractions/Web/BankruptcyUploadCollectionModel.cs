/*
 * Protobuf-serialisable list of upload groups, plus a SharePoint link that can only be set at
 * initialisation.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Web;

[ProtoContract]
public class BankruptcyUploadCollectionModel
{
    [ProtoMember(1)]
    public List<UploadModel> UploadCollection { get; set; } = [];
    [ProtoMember(2)]
    public string? SharepointLink { get; init; }
}
