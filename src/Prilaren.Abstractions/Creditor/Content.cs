/*
 * Byte-based enums for the creditor side. CreditorField numbers the fields a creditor view can
 * show. UserTypes and CreditorTypes classify users and creditors, each with None as its zero
 * default. Values must lie in 0 to 255.
 */
namespace Prilaren.Abstractions.Creditor;

/// <summary>
/// Values are assigned explicitly and out of declaration order: Solution is 42 but listed second,
/// and Arrears3MonthDate is 34 among the 20s. Sorting members by value therefore does not give the
/// listed order. Each value from 0 to 69 is used at most once, so a new member needs a value not
/// yet taken.
/// </summary>
public enum CreditorField : byte
{
    FullName                = 0,
    Solution                = 42,
    RDAA                    = 4,
    Email                   = 1,
    PhoneNumber             = 2,
    DateOfBirth             = 3,
    ConsultantName          = 5,
    ConsultantEmail         = 6,
    Status                  = 14,
    AFSANumber              = 15,
    DateSetActive           = 16,
    AFSADateApproved        = 17,
    Arrears3MonthDate       = 34,
    CustomerPaymentFrequency= 19,
    CustomerPaymentAmount   = 20,
    TotalPaymentsDue        = 21,
    CustomerPaymentsMade    = 22,
    CustomerPaymentsDue     = 23,
    CustomerBalanceRemaining= 24,
    CustomerArrearsAmount   = 25,
    CustomerDateFirstPayment= 26,
    CustomerPreviousPaymentAmount   = 35,
    CustomerPreviousPaymentDate     = 36,
    CreditorName            = 7,
    AccountNumber           = 8,
    OwedBeforeDA            = 9,
    OwedAfterDA             = 10,
    PercentageOfTotalOwed   = 11,
    DividendReturnPercentage= 18,
    DividendsPaid           = 12,
    DividendBalanceRemaining= 13,
    DateFirstDividend       = 39,
    DatePreviousDividend    = 27,
    DividendAmount          = 40,
    DividendFrequency       = 28,
    DateNextDividend        = 29,
    ExpectedCompletionDate  = 30,
    FinalizedDate           = 32,
    Term                    = 31,
    PercentageProposedDividend  = 33,
    Outcome                 = 37,
    InterestFrozen          = 41,
    // named by the creditor accounts list and the debtor summary
    ContactDate             = 43,
    ArrangementId           = 44,
    StatusLastUpdated       = 45,
    BrokenDate              = 46,
    BrokenReason            = 47,
    StartDate               = 48,
    EndDate                 = 49,
    RepaymentScheduleStatus = 50,
    NextReview              = 51,
    TSACaseManager          = 52,
    DACaseManager           = 53,
    DADebtFrom              = 54,
    DADebtTo                = 55,
    DALoggedInContacts      = 56,
    IncomeExpenditureDate   = 57,
    ClientProgressDate      = 58,
    DALastContact           = 59,
    MediationReason         = 60,
    StatusAssignedTo        = 61,
    NextMediationAppointment = 62,
    PaymentArrangementId    = 63,
    MediationDate           = 64,
    MediationAppArrears     = 65,
    MediationAppArrearsActionBy = 66,
    ShareDataWithApplicant  = 67,
    Agreed                  = 68,
    AmountWaived            = 69
}

public enum UserTypes: byte
{
    None        = 0,
    Business    = 1,
    Individual  = 2,
}

/// <summary>
/// As with UserTypes, an unset value is 0 and reads as None, while Other (8) is a distinct choice.
/// </summary>
public enum CreditorTypes : byte
{
    None            = 0,
    Bank            = 1,
    BuildingSociety = 2,
    CreditUnion     = 3,
    FinanceCompany  = 4,
    Utilities       = 5,
    StateHousing    = 6,
    Tax             = 7,
    Other           = 8
}
