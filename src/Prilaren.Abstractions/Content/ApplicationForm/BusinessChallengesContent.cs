/*
 * Question texts for the business challenges section: the business structure, reasons for its
 * trouble, whether it still trades, and the effect on paying debts.
 */
namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class BusinessChallengesContent
{
    public const string BusinessChallengesStructure = "What type of structure is the business?";
    public const string BusinessChallengesReasons = "What were the reasons for the business challenges?";
    public const string IsBusinessOperating = "Is the Business still operating/trading?";
    public const string BusinessChallengesAffects = "How did this affect your ability to pay debts?";
    public const string OtherReasonDetails = "Other (please provide additional information)";
}
