/*
 * Route ids as int in steps of 100, from SetupLogin 100 to Messages 2700, grouped under headings.
 * No value between the hundreds is used, so a route can be inserted without renumbering. Rewards
 * at 1400 follows PreAccount without a heading of its own.
 */
namespace Prilaren.Abstractions.Forms;

public enum PageRoutes
{
    None = 0,

    // Public
    SetupLogin = 100,
    Login = 200,
    Forgot = 300,

    // Customer
    ApplicationForm = 400,
    BankruptcyForm = 500,
    Upload = 600,
    DirectDebitDetails = 700,
    Progress = 800,
    Summary = 900,
    Creditors = 1000,
    Payments = 1100,
    Account = 1200,

    // Pre Account
    PreAccount = 1300,

    Rewards = 1400,

    // User
    Search = 1500,
    Analytics = 1600,

    // Office
    Calculators = 1700,

    // Administration
    Engagement = 1800,
    DaDebtors = 1900,
    IaDebtors = 2000,
    ZalvoroDebtors = 2100,
    CreditorAccount = 2200,
    DebtorSummary = 2300,
    CreditorFaqs = 2400,
    Faq = 2500,
    PaymentTermsAndConditions = 2600,
    Messages = 2700,
}
