/*
 * Question and prompt texts for the addiction section of the application form, running from which
 * addictions apply, through help and support, to how they affected paying debts.
 */
namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class AddictionContent
{
    public const string AddictionStruggledWith = "What Addictions have you struggled with?";
    public const string AddictionDetails = "Please provide additional information";
    public const string IsStruggling = "Are you still struggling with the Addiction?";
    public const string IsSoughtHelp = "Have you sought help for the Addiction?";
    public const string DateReceivedSupport = "When did you begin receiving assistance?";
    public const string IsRequireSupport = "Would you like to speak with one of our Social Support Partners?";
    public const string AddictionAffects = "How did this affect your ability to pay debts?";
    /// <summary>
    /// The same text also appears in other section classes here, so editing it changes only this
    /// section.
    /// </summary>
    public const string OtherReasonDetails = "Other (please provide additional information)";
}
