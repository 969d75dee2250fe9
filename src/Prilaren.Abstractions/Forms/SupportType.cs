/*
 * Starts at 2 with no 0 or 1 member, so a default SupportType is unnamed.
 */
namespace Prilaren.Abstractions.Forms;

public enum SupportType : byte
{
    PaymentsFromDependantsTowardSecuredDebts = 2,
    Other = 3,
    DomesticSupport = 4,
    ChildsSupport = 5,
}
