/*
 * Calculator choices: None at 0 and nine calculators numbered 1 to 9 in order.
 */
namespace Prilaren.Abstractions.Forms;

public enum SelectCalculator : byte
{
    None = 0,
    LoanRepayment = 1,
    DebtConsolidation = 2,
    Budgeting = 3,
    HomeLoan = 4,
    CreditCard = 5,
    IncomeTax = 6,
    PersonalLoan = 7,
    CarLoan = 8,
    BusinessLoan = 9,
}
