/*
 * Describes a document entry as a protobuf contract with six fields tagged in declaration order,
 * including a nested upload location. The text fields may be null.
 */
using ProtoBuf;
using System.Text.Json;

namespace Prilaren.Abstractions.Creditor.ZALVORO;

[ProtoContract]
public class ZALVORODocument
{
    [ProtoMember(1)]
    public string? Id { get; set; }

    [ProtoMember(2)]
    public string? Title { get; set; }

    [ProtoMember(3)]
    public string? Link { get; set; }

    [ProtoMember(4)]
    public bool IsActive { get; set; }

    [ProtoMember(5)]
    public bool IsLocked { get; set; }

    [ProtoMember(6)]
    public Web.SharePointUpload? UploadLocation { get; set; }
}
