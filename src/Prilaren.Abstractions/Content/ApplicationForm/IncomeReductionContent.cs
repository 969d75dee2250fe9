/*
 * Question texts for the income reduction section: its cause, when hours dropped, whether overtime
 * will return and when, and any reason behind it.
 */
namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class IncomeReductionContent
{// income reduction
    public const string IncomeReductionCauses = "What caused your Reduction in Income?";
    public const string OtherCauseDetails = "Other (please provide additional information)";
    public const string DateHoursReduced = "When did your hours reduce?";
    public const string IsExpectOvertimeHoursToReturn = "Do you expect your overtime hours to return?";
    public const string DateExpectThisToOccur = "When do you expect this to occur?";
    public const string IncomeReductionReasons = "Is there a particular reason?";
    /// <summary>
    /// Same text as OtherCauseDetails; that one follows the cause question and this one the reason
    /// question.
    /// </summary>
    public const string OtherReasonDetails = "Other (please provide additional information)";
}
