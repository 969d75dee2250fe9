namespace Prilaren.Abstractions.Dtos;

/// <summary>
/// File payload; Data defaults to an empty array rather than null.
/// </summary>
[ProtoContract]
public class ExportDto
{
    /// <summary>
    /// This includes the file extension.
    /// </summary>
    [ProtoMember(1)]
    public string FileName { get; init; } = string.Empty;

    [ProtoMember(2)]
    public byte[] Data { get; init; } = [];

    /// <summary>
    /// This is used when the owner does not want to send
    /// a file. Then you just check this before attempting
    /// to process the Data property.
    /// </summary>
    [ProtoMember(3)]
    public bool ExportCondition { get; init; }
}
