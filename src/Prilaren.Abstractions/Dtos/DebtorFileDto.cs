// PropertyGenerator: ProtoContract

using Prilaren.Abstractions.Forms;

namespace Prilaren.Abstractions.Dtos;

/// <summary>
/// Metadata for one stored debtor file. The string members are null-forgiven defaults, so they stay
/// null when a message omits them.
/// </summary>
[ProtoContract]
public class DebtorFileDto
{
    [ProtoMember(1)]
    public string SharePointId { get; set; } = default!;

    [ProtoMember(2)]
    public string ParentFolderId { get; set; } = default!;

    [ProtoMember(3)]
    public DateTime UploadDate { get; set; }

    [ProtoMember(4)]
    public FileTypeCategory Category { get; set; }

    /// <summary>
    /// CategoryIdentifier is carried alongside Category as free text. No link between the two is
    /// enforced here.
    /// </summary>
    [ProtoMember(5)]
    public string CategoryIdentifier { get; set; } = default!;

    [ProtoMember(6)]
    public string InitialFileName { get; set; } = default!;

}
