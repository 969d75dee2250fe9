/*
 * Protobuf-serialisable description of a SharePoint file or folder, with a subtype that adds
 * display metadata. GetLink picks between the view link and the download link.
 */
using Prilaren.Abstractions.Forms;
using ProtoBuf;

namespace Prilaren.Abstractions.Web;

/// <summary>
/// Tag 100 carries DisplayFileDto data, so a DisplayFileDto serialised as FileDto comes back as
/// DisplayFileDto.
/// </summary>
[ProtoContract]
[ProtoInclude(100, typeof(DisplayFileDto))]
public class FileDto
{
    [ProtoMember(1)]
    public string SharePointId { get; set; }
    [ProtoMember(2)]
    public string ParentSharePointId { get; set; }
    [ProtoMember(3)]
    public string FileName { get; set; }
    [ProtoMember(4)]
    public string DisplayFileName { get; set; }
    [ProtoMember(5)]
    public bool IsFolder { get; set; }
    [ProtoMember(6)]
    public string? Link { get; set; }
    [ProtoMember(7)]
    public bool IsActive { get; set; }
    [ProtoMember(8)]
    public string? DownloadLink { get; set; }

    /// <summary>
    /// Returns Link by default and DownloadLink when isDownload is true, without falling back to
    /// the other when the chosen one is null.
    /// </summary>
    public string? GetLink(bool isDownload = false)
    {
        if (isDownload == false)
        {
            return Link;
        }

        return DownloadLink;
    }
}

[ProtoContract]
public class DisplayFileDto : FileDto
{
    /// <summary>
    /// Numbered from 1000 so these members cannot clash with the base type's own numbers.
    /// </summary>
    [ProtoMember(1000)]
    public string Title { get; set; }
    [ProtoMember(1001)]
    public FileTypeCategory Category { get; set; }
    [ProtoMember(1002)]
    public string? CategoryIdentifier { get; init; }
    [ProtoMember(1003)]
    public bool? IsRequired { get; set; }
}
