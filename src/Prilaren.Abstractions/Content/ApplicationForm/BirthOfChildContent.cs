/*
 * Question texts for the birth-of-a-child section: when the child was born and how this affected
 * paying debts.
 */
namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class BirthOfChildContent
{
    public const string DateChildBorn = "When did you have your child?";
    public const string BirthOfChildAffects = "How did this affect your ability to pay debts?";
    public const string OtherReasonDetails = "Other (please provide additional information)";
}
