/*
 * Display texts for three trading states of a company: ceased and not under administration, ceased
 * and under administration, or still trading.
 */
namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class CeasedTradingDescription
{
    public const string CeasedNotUnderAdministration = "Has Ceased Trading & Not Under Administration";
    public const string CeasedUnderAdministration = "Has Ceased Trading & Under Administration";
    public const string NotCeasedTrading = "Company Has Not Ceased Trading";
}
