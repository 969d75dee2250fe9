/*
 * Signed so None is -1; Ongoing at 0 is the default.
 */
namespace Prilaren.Abstractions.Forms;

public enum TypeOfExpense : sbyte
{
    None = -1,
    Ongoing = 0,
    OneOff = 1,
}
