/*
 * Cst email templates for Loa rejected, accepted and incorrect notices. None is 0 and the others
 * are implicitly 1 to 3 by order.
 */
namespace Prilaren.Abstractions.Enums;

public enum CstEmailTemplate
{
    None = 0,
    SendCstLoaRejectedNotification, // SendCstLoaRejectedNotification
    SendCstLoaAcceptedNotification, // SendCstLoaAcceptedNotification
    SendCstLoaIncorrectNotification, // SendCstLoaIncorrectNotification
}
