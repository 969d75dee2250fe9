/*
 * A notification with an id, type, creation time and read flag. NotificationExpandedDto is
 * registered as a subtype under tag 100, so expanded items keep their type through protobuf. Icon
 * is computed from Type and is not serialized.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor.ZALVORO;

[ProtoContract, ProtoInclude(100, typeof(NotificationExpandedDto))]
public class NotificationDto
{
    [ProtoMember(1)]
    public string Id { get; set; }

    [ProtoMember(2)]
    public NotificationType Type { get; set; }

    [ProtoMember(3)]
    public DateTime? Created { get; set; }

    [ProtoMember(4)]
    public bool IsRead { get; set; }

    /// <summary>
    /// Maps each type to a Font Awesome duotone class. All four voting types share one exclamation
    /// icon, and any unlisted type yields an empty string instead of throwing.
    /// </summary>
    public string Icon =>
        Type switch
        {
            NotificationType.NewProposal => "fa-duotone fa-users",
            NotificationType.ExportComplete => "fa-duotone fa-file-arrow-down",
            NotificationType.ApprovedProposal => "fa-duotone fa-thumbs-up",
            NotificationType.RejectedProposal => "fa-duotone fa-thumbs-down",
            NotificationType.VotingEnded or
            NotificationType.VotingEnding1Day or
            NotificationType.VotingEnding1Week or
            NotificationType.VotingEnding1Fortnight => "fa-duotone fa-circle-exclamation",
            _ => string.Empty
        };
}
