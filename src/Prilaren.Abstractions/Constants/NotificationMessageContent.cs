/*
 * Fixed key strings naming three notification messages, one for a completed envelope and two for
 * recipient events: a decline and a token request.
 */
namespace Prilaren.Abstractions.Constants;

public static class NotificationMessageContent
{
    public const string AnnatureEnvelopeCompleted = "AnnatureEnvelopeCompleted";
    public const string AnnatureRecipientDeclined = "AnnatureRecipientDeclined";
    public const string AnnatureRecipientTokenRequest = "AnnatureRecipientTokenRequest";
}
