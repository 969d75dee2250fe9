/*
 * Adds a debtor name to a notification and builds a display description from its type.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor.ZALVORO;

[ProtoContract]
public class NotificationExpandedDto : NotificationDto
{
    /// <summary>
    /// In protobuf-net, subtype fields go in their own nested message, so tag 1 here does not clash
    /// with the base Id.
    /// </summary>
    [ProtoMember(1)]
    public string DebtorName { get; set; }

    /// <summary>
    /// ApprovedProposal with DebtorName "X" gives "Approved - X". NewProposal and ExportComplete
    /// ignore the name. A null name concatenates as empty, giving "Approved - ", and unlisted types
    /// give an empty string.
    /// </summary>
    public string Description =>
        Type switch
        {
            NotificationType.NewProposal => "New Proposals for Voting",
            NotificationType.ExportComplete => "Export Complete",
            NotificationType.ApprovedProposal => "Approved - " + DebtorName,
            NotificationType.RejectedProposal => "Declined - " + DebtorName,
            NotificationType.VotingEnded => "Voting Ended - " + DebtorName,
            NotificationType.VotingEnding1Day => "1 Day Reminder - " + DebtorName,
            NotificationType.VotingEnding1Week => "1 Week Reminder - " + DebtorName,
            NotificationType.VotingEnding1Fortnight => "1 Fortnight Reminder - " + DebtorName,
            _ => string.Empty
        };
}
