/*
 * Turns DateTime values into English display text: an ordinal day with the month name in two word
 * orders, with or without the year, and a relative "N units ago" phrase measured against a given
 * time or the current UTC time. The ordinal suffix comes from Humanizer's Ordinalize on the day
 * number, and the month and year use the current culture's format strings.
 */
using Humanizer;

namespace Prilaren.Client.Extensions;

public static class HumanizerExtensions
{
	public static string OrdinalOfMonth(this DateTime dateTime, bool includeYear = true)
	{
		if (includeYear)
		{
			// Day 3 gives "3rd of", then the full month name, a space and the four-digit year.
			return $"{dateTime.Day.Ordinalize()} of {dateTime.ToString("MMMM yyyy")}";
		}
		else
		{
			return $"{dateTime.Day.Ordinalize()} of {dateTime.ToString("MMMM")}";
		}
	}

	public static string MonthOrdinal(this DateTime dateTime, bool includeYear = true)
	{
		if (includeYear)
		{
			// The " yyyy" format keeps its leading space, so the result is month name, ordinal
			// day, space, year, with no comma.
			return $"{dateTime.ToString("MMMM")} {dateTime.Day.Ordinalize()}{dateTime.ToString(" yyyy")}";
		}
		else
		{
			return $"{dateTime.ToString("MMMM")} {dateTime.Day.Ordinalize()}";
		}
	}

	public static string HumanizeDuration(this DateTime compareTime, DateTime? currentTime = null)
	{
		// DateTime subtraction ignores Kind, so a local compareTime against the UTC default is off
		// by the local offset.
		currentTime ??= DateTime.UtcNow;

		TimeSpan timeSpan = (TimeSpan)(currentTime - compareTime);

		// Floors the day count to whole weeks: 27 days gives 3 and 28 gives 4, which routes to the
		// month branch.
		double weeks = Math.Round(timeSpan.TotalDays / 7, 0, MidpointRounding.ToNegativeInfinity);
		// The count is the calendar-year difference, not elapsed days divided by 365.
		if (timeSpan.TotalDays >= 365)
			return $"{currentTime?.Year - compareTime.Year} year{(currentTime?.Year - compareTime.Year != 1 ? "s" : string.Empty)} ago";
		else if (weeks >= 4)
		{
			// Calendar-month difference: the years are worth 12 months each, plus the month-number
			// gap, ignoring the day of month.
			int months = (currentTime.Value.Year - compareTime.Year) * 12 + currentTime.Value.Month - compareTime.Month;
			return $"{months} month{(months != 1 ? "s" : string.Empty)} ago";
		}
		else if (timeSpan.TotalDays >= 7)
			return $"{weeks} week{(weeks != 1 ? "s" : string.Empty)} ago";
		else if (timeSpan.TotalHours >= 24)
			return $"{timeSpan.Days} day{(timeSpan.Days != 1 ? "s" : string.Empty)} ago";
		else if (timeSpan.TotalMinutes >= 60)
			return $"{timeSpan.Hours} hour{(timeSpan.Hours != 1 ? "s" : string.Empty)} ago";
		else if (timeSpan.TotalSeconds >= 60)
			return $"{timeSpan.Minutes} minute{(timeSpan.Minutes != 1 ? "s" : string.Empty)} ago";
		else
			return $"{timeSpan.Seconds} second{(timeSpan.Seconds != 1 ? "s" : string.Empty)} ago";
	}
}
