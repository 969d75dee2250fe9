/*
 * State for the notifications panel: debtor groups, filter and preference toggles, and flags for
 * which parts of the panel are open. The lists start empty.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor.ZALVORO;

[ProtoContract]
public class NotificationsControllerDto
{
    [ProtoMember(1)]
    public List<NotificationGroupDto> NotificationGroups { get; set; } = [];

    [ProtoMember(2)]
    public List<ToggleOptionsExpanded> Filter { get; set; } = [];

    [ProtoMember(3)]
    public List<ToggleOptionsExpanded> Preferences { get; set; } = [];

    [ProtoMember(4)]
    public bool IsOpen { get; set; }

    [ProtoMember(5)]
    public bool IsFilterOpen { get; set; }

    [ProtoMember(6)]
    public bool IsPreferencesOpen { get; set; }
}
