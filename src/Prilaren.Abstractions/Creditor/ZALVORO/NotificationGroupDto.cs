/*
 * Groups notifications under one debtor name for display.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor.ZALVORO;

[ProtoContract]
public class NotificationGroupDto
{
    [ProtoMember(1)]
    public string DebtorName { get; set; }

    [ProtoMember(2)]
    public List<NotificationDto> Notifications { get; set; } = [];
}
