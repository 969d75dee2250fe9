/*
 * Vehicle transmission: None at 0, Auto 1, Manual 2.
 */
namespace Prilaren.Abstractions.Forms;

public enum Transmission : byte
{
    None = 0,
    Auto = 1,
    Manual = 2,
}
