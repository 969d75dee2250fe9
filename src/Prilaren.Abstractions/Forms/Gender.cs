/*
 * Byte values with NotSpecified at 0, so an unset field reads as not specified.
 */
namespace Prilaren.Abstractions.Forms;

public enum Gender : byte
{
    NotSpecified = 0,
    Male = 1,
    Female = 2,
}
