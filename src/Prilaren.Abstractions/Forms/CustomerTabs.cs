/*
 * Byte customer tab ids, 1 to 13 with no gaps and None at 0. Casting between tab enums changes the
 * meaning: Agreement is 6 here, 0 in ActiveTabs and 3 in SubActiveTabs.
 */
namespace Prilaren.Abstractions.Forms;

public enum CustomerTabs : byte
{
    None = 0,
    Application = 1,
    BankruptcyAdditionalQuestions = 2,
    SupportingDocuments = 3,
    DirectDebitDetails = 4,
    ProgressTracker = 5,
    Agreement = 6,
    Rewards = 7,
    Calculators = 8,
    Creditors = 9,
    Payments = 10,
    Account = 11,
    Proposal = 12,
    Faq = 13,
}
