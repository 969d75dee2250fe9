/*
 * Signed so None is -1; Single is 0 and therefore the default.
 */
namespace Prilaren.Abstractions.Forms;

public enum MaritalStatus : sbyte
{
    None = -1,
    Single = 0,
    Married = 1,
    Defacto = 2,
    Separated = 3,
    Widowed = 4,
}
