/*
 * Signed with None at -1; NotSure is 2, after Yes at 1, although the name lists it second.
 */
namespace Prilaren.Abstractions.Forms;

public enum YesNotSureNo : sbyte
{
    None = -1,
    No = 0,
    Yes = 1,
    NotSure = 2,
}
