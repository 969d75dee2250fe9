/*
 * Byte sub-tab indexes 0 to 8; Details comes first and is therefore the default.
 */
namespace Prilaren.Abstractions.Forms;

public enum SubActiveTabs : byte
{
    Details = 0,
    Creditors = 1,
    Payments = 2,
    Agreement = 3,
    Rewards = 4,
    Faq = 5,
    Calculators = 6,
    SupportingDocuments = 7,
    Application = 8,
}
