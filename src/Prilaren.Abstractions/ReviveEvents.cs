/*
 * Short event codes in numbered bands: single digits, 100s, 200s, 500s and 30000s; each value is
 * explicit, so adding a member never shifts another.
 */
namespace Prilaren.Abstractions;

public enum ReviveEvents : short
{
    Logout = 4,
    Rewards = 5,
    RewardsFABIcon = 6,
    RewardsAcceptTerms = 7,
    RewardsCopyRAFLink = 8,

    Login = 100,
    FinishResetPassword = 103,
    TwoFactorCodeSent = 104,
    TwoFASetupSkipped = 105,

    DownloadPdfStatement = 200,
    UpdateAddress = 201,
    UpdatePhoneNumber = 202,
    UpdateEmail = 203,
    FAQOpen = 205,
    RequestPaymentUpdate = 207,

    ReassignCreditor = 500,
    AdminExportAllActive = 501,

    CreditorExportAll = 30000,
    CreditorOpenDebtorSummary = 30001
}
