namespace Prilaren.Abstractions;

/// <summary>
/// Signed byte so that NoSolutionSelected can be -1 while the first real suggestion is 0.
/// </summary>
public enum ReviveSuggestion : sbyte
{
    // none
    NoSolutionSelected = -1,

    // personal debt
    DebtManagementSolution = 0,
    /// <summary>
    /// Members after this take implicit values, so the business block begins where the personal
    /// block ends; inserting a member shifts both blocks.
    /// </summary>
    Bankruptcy = 1,
    BankruptcyBrideVio,
    Refinance,
    InformalAgreement,
    AFSABankruptcy,
    DebtAgreement,
    ShortTermLoan,
    BudgetingBrochure,
    CreditCheck,

    // business debt
    BusinessDebtSolution,
    Under10k,
    PersonalLoan,
    FinancialCounsellor,
    NILS,
    STHA,
    Liquidation,
    SBRP,
    VoluntaryAdministration,
    Moratorium,
    // named by the engagement table and the tab bar
    PatientPromise,
    ACCLegacy,
    WaitingPeriodEnded,
    ACCFinalAmount,
    Proposable,
    Proposed,
    Post,
    SMS,
    Capponi,
    DairyFarm,
    Unavailable,
    // named by the admin lists' status chips
    PersonalInsolvencyAgreement,
    // named by the creditor debtor summary
    PaymentArrangement,
    // named by the admin partners page's bulk re-assign table
    Creditor,
    // named by the upload page
    SelfAdmin,
    SdlcaDiyLoc,
}
