/*
 * Application form steps, Details through Solution numbered 1 to 6 in order, with None at 0.
 */
namespace Prilaren.Abstractions.Forms;

public enum ApplicationFormTabs
{
    None = 0,
    Details = 1,
    HardshipReasons = 2,
    AssetsAndDebts = 3,
    Budget = 4,
    Review = 5,
    Solution = 6,
}
