/*
 * Byte codes 0 to 38 with no gaps, grouped under control, Soa, debt agreement, general and form
 * headings. Control is 0, so it is also the value of any unset field of this type.
 */
namespace Prilaren.Abstractions.Enums;

public enum ReferenceItem : byte
{
    // Control
    Control = 0,
    General = 1,
    Debtor = 2,

    // Soa
    Soa1 = 3,
    Soa2 = 4,
    Soa3 = 5,
    Soa4 = 6,
    Soa5 = 7,
    Soa6 = 8,
    Soa7 = 9,
    Soa8 = 10,
    Soa9 = 11,
    Soa10 = 12,
    /// <summary>
    /// The ten numbered Soa members take 3 to 12, so Soa n is n + 2, as in Soa7 = 9; SoaDec follows
    /// at 13.
    /// </summary>
    SoaDec = 13,

    // Debt Agreement
    DapEsA = 14,
    EsB = 15,
    EsC = 16,
    EsD = 17,
    EsE = 18,
    EsI = 19,
    EsJ = 20,
    EsK = 21,
    EsL = 22,
    EsM = 23,

    // Available
    Available = 24,

    // General
    Calculation = 25,
    Summary = 26,
    PayBy = 27,

    // AFSA forms
    AFSAForms = 28,
    SendPack = 29,
    AssetsOwned = 30,
    SecuredDebts = 31,
    UnsecuredDebt = 32,
    CustomerSolution = 33,
    PreviousPropertyValue = 34,
    total = 35,
    UnsecuredDebtExcludeFromThreshold = 36,
    SetIncomeStep = 37,
    SetSpouseIncomeStep = 38,
}
