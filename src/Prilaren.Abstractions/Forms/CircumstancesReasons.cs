/*
 * Hardship reasons numbered 1 to 16 with no gaps and None at 0. Reason r has its ComplianceItem
 * heading at (r + 9) * 100, for example MedicalCircumstances 8 and 1700. Other at 16 has no such
 * heading.
 */
namespace Prilaren.Abstractions.Forms;

public enum CircumstancesReasons : byte
{
    None = 0,
    LivingCostsIncreased = 1,
    LostEmployment = 2,
    IncomeReduction = 3,
    LostSecondJob = 4,
    PartnerLostEmployment = 5,
    Overcommitment = 6,
    UnexpectedExpenses = 7,
    MedicalCircumstances = 8,
    BirthOfChild = 9,
    LostFamilyMember = 10,
    RelationshipBreakdown = 11,
    BusinessChallenges = 12,
    NaturalDisaster = 13,
    Addiction = 14,
    Incarceration = 15,
    Other = 16,
}
