/*
 * Protobuf-serialisable upload payloads and the client's full set of upload groups. An
 * UploadFileDto carries a file's bytes with its SharePoint placement and category, a subtype ties
 * it to a proposal package, and UploadCollectionDto starts with fixed, pre-titled groups.
 */
using System.Text.Json.Serialization;
using ProtoBuf;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Forms;

namespace Prilaren.Abstractions.Web;

[ProtoContract]
[ProtoInclude(100, typeof(ProposalPackageUploadFileDto))]
public class UploadFileDto
{
    [ProtoMember(1)]
    public string DisplayFileName { get; set; }
    [ProtoMember(2)]
    public string FileName { get; set; }
    // file bytes
    [JsonIgnore]
    [ProtoMember(5)]
    public byte[] Data { get; set; } = Array.Empty<byte>();

    [ProtoMember(3)]
    public string ParentSharePointReference { get; set; }
    [ProtoMember(4)]
    public string SharePointReference { get; set; }
    [ProtoMember(6)]
    public FileTypeCategory Category { get; set; }
    [ProtoMember(7)]
    public string? CategoryIdentifier { get; set; }
    [ProtoMember(8)]
    public bool IsLink { get; set; }
    [ProtoMember(9)]
    public bool IsOverrideExisting { get; set; }
}

[ProtoContract]
public class ProposalPackageUploadFileDto : UploadFileDto
{
    [ProtoMember(1000)]
    public Guid ProposalPackageId { get; init; }
}

[ProtoContract]
public class UploadCollectionDto
{
    /// <summary>
    /// Init-only, so the group object cannot be swapped after construction, though its Files list
    /// can still be changed.
    /// </summary>
    [ProtoMember(1)]
    public UploadModel PhotoIdentification { get; init; } = new()
    {
        Title = "Photo Identification",
        Description = "Photo Identification",
        Identifier = "F2",
    };

    [ProtoMember(2)]
    public List<UploadModel> Debts { get; init; } = new();

    [ProtoMember(3)]
    public List<UploadModel> EvidenceOfIncome { get; init; } = new();

    [ProtoMember(4)]
    public UploadModel BankStatements { get; init; } = new()
    {
        Title = "Bank Statements",
        Description = "Bank Statements",
        Identifier = "A1",
    };

    [ProtoMember(5)]
    public List<UploadModel> HardshipReasons { get; init; } = new();

    /// <summary>
    /// The fallback group, with no Identifier unlike the other fixed groups.
    /// </summary>
    [ProtoMember(6)]
    public UploadModel Unassigned { get; init; } = new() {Title = "Unassigned Documents", Description = "Unassigned"};

    [ProtoMember(7)]
    public string? SharepointLink { get; init; }
    /// <summary>
    /// Null by default, unlike the other lists, so callers must check before use.
    /// </summary>
    [ProtoMember(8)]
    public List<UploadModel>? BankruptcyFormUploads { get; set; }
    [ProtoMember(9)]
    public List<UploadModel>? Assets { get; set; }
    /// <summary>
    /// Optional identity-check result, null until set.
    /// </summary>
    [ProtoMember(10)]
    public RapidIdResponseDto? RapidId { get; set; }
}
