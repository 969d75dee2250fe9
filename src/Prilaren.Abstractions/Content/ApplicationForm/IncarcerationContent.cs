/*
 * Question texts for the incarceration section, from its start and end dates to its effect on
 * paying debts.
 */
namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class IncarcerationContent
{
    public const string StartDate = "When did the Incarceration begin?";
    public const string IsOver = "Has the Incarceration ended?";
    public const string EndDate = "When did the Incarceration end?";
    /// <summary>
    /// ReleaseDate asks in the future tense and EndDate in the past, fitting a no or yes answer to
    /// IsOver.
    /// </summary>
    public const string ReleaseDate = "When will the Incarceration end?";
    public const string IncarcerationAffects = "How did this affect your ability to pay debts?";
    public const string OtherReasonDetails = "Other (please provide additional information)";
}
