/*
 * Byte tab indexes with Agreement first at 0, which also makes it the default.
 */
namespace Prilaren.Abstractions.Forms;

public enum ActiveTabs : byte
{
    Agreement = 0,
    Calculators = 1,
    Rewards = 2,
    Home = 3,
    SupportingDocuments = 4,
    ProgressTracker = 5
}
