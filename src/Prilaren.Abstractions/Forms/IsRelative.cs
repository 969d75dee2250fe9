/*
 * Relationship of a person; Yourself takes 7, after Other at 6.
 */
namespace Prilaren.Abstractions.Forms;

public enum IsRelative : byte
{
    None = 0,
    Partner = 1,
    Child = 2,
    Parent = 3,
    Sibling = 4,
    GrandParent = 5,
    Other = 6,
    Yourself = 7,
}
