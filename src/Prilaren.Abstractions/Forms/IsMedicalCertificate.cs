/*
 * Signed answer: None at -1, No 0, Yes 1, Maybe 2.
 */
namespace Prilaren.Abstractions.Forms;

public enum IsMedicalCertificate : sbyte
{
    None = -1,
    No = 0,
    Yes = 1,
    Maybe = 2,
}
