/*
 * One on/off option tied to a notification type.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor.ZALVORO;

[ProtoContract]
public class ToggleOptions
{
    [ProtoMember(1)]
    public string Id { get; set; }

    [ProtoMember(2)]
    public string Title { get; set; }

    /// <summary>
    /// IsRequired makes protobuf-net always write this value. Otherwise a false value would be
    /// omitted and then read back as the initializer's true.
    /// </summary>
    [ProtoMember(3, IsRequired = true)]
    public bool IsActive { get; set; } = true;

    [ProtoMember(4)]
    public NotificationType Type { get; set; }
}
