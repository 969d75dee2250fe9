/*
 * Answers No, Sometimes and Yes take 0 to 2, with None at -1.
 */
namespace Prilaren.Abstractions.Forms;

public enum IsStrugglingFinancially : sbyte
{
    None = -1,
    No = 0,
    Sometimes = 1,
    Yes = 2,
}
