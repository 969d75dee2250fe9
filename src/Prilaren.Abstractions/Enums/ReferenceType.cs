/*
 * Byte kinds of reference; Information is 0 and therefore the default.
 */
namespace Prilaren.Abstractions.Enums;

public enum ReferenceType : byte
{
    Information = 0,
    Sharepoint = 1,
    Reference = 2,
    Item = 3,
    Notes = 4
}
