/*
 * Translates between frequency codes, display strings, day counts and per-year counts, and uses
 * them to rescale payments, humanise intervals and project end dates. String input is mapped to
 * Frequency by ToFrequency, whose matches are exact and case-sensitive and otherwise return a
 * default. The other methods then switch on the enum. AdjustPaymentFrequency and
 * GetFrequencyPerYear rely on each Frequency's numeric value, while GetDayFrequency uses fixed day
 * counts.
 */
using Prilaren.Abstractions.Forms;
using Humanizer;
using System;

namespace Prilaren.Abstractions.Extensions
{
    public static class FrequencyExtensions
    {
        public static int GetDayFrequency(this string str)
            => str.ToFrequency().GetDayFrequency();
        
        /// <summary>
        /// An unrecognised string maps to None, which is replaced by 52. Any other frequency is
        /// returned as its numeric value cast to byte.
        /// </summary>
        public static byte GetFrequencyPerYear(this string str)
        {
            var frequency = str.ToFrequency();
            return frequency != Frequency.None ? (byte)frequency : (byte)52;
        }
        
        /// <summary>
        /// These are approximate lengths: M is always 30 days and both H and S are 182. X, Q and
        /// any unlisted value give 1.
        /// </summary>
        public static int GetDayFrequency(this Frequency frequency) => frequency switch
        {
            Frequency.W => 7,
            Frequency.F => 14,
            Frequency.M => 30,
            Frequency.H => 182, // 26*7
            Frequency.S => 182, // 26*7
            Frequency.Y => 365,
            Frequency.X => 1,
            Frequency.FourWeekly => 28,
            _ => 1
        };

        public static string GetDescription(this Frequency value) => value switch
        {
            Frequency.W => "Weekly",
            Frequency.F => "Fortnightly",
            Frequency.M => "Monthly",
            Frequency.Q => "Quarterly",
            Frequency.S => "Semi-Monthly",
            Frequency.Y => "Yearly",
            Frequency.H => "Half-Yearly",
            Frequency.FourWeekly => "Four-Weekly",
            _ => "None"
        };

        public static string GetDescriptionShort(this Frequency value) => value switch
        {
            Frequency.W => "W",
            Frequency.F => "F",
            Frequency.M => "M",
            Frequency.Q => "Q",
            Frequency.S => "S",
            Frequency.Y => "Y",
            Frequency.H => "H",
            Frequency.FourWeekly => "4",
            _ => "W",
        };

        /// <summary>
        /// Matching is exact and case-sensitive, so "weekly" or null returns defaultValue. Both "X"
        /// and "1" are read as yearly.
        /// </summary>
        public static Frequency ToFrequency(this string str, Frequency defaultValue = Frequency.None) => str switch
        {
            "W" or "Weekly" => Frequency.W,
            "F" or "Fortnightly" => Frequency.F,
            "M" or "Monthly" => Frequency.M,
            "Y" or "Yearly" or "X" or "1" => Frequency.Y,
            "H" or "Half-Yearly" => Frequency.H,
            "Q" or "Quarterly" => Frequency.Q,
            "S" or "Semi-Monthly" => Frequency.S,
            "4" or "Four-Weekly" => Frequency.FourWeekly,
            _ => defaultValue
        };

        /// <summary>
        /// For S, each interval counts as half a year. 1 gives "half a year"; 3 passes 1 to
        /// HumanizeFrequency with "year" and appends " and a half"; 4 passes 2 with nothing
        /// appended. Q, H and FourWeekly return only the number as text.
        /// </summary>
        public static string HumaniseFrequency(this int numberOfFreqIntervals, Frequency frequency) => frequency switch
        {
            Frequency.W => numberOfFreqIntervals.HumanizeFrequency("week"),
            Frequency.F => numberOfFreqIntervals.HumanizeFrequency("fortnight"),
            Frequency.M => numberOfFreqIntervals.HumanizeFrequency("month"),
            Frequency.S => (numberOfFreqIntervals == 1) ? "half a year" : $"{(numberOfFreqIntervals/2).HumanizeFrequency("year")}{((numberOfFreqIntervals % 2 == 1) ? " and a half": string.Empty)}",
            Frequency.Y => numberOfFreqIntervals.HumanizeFrequency("year"),
            _ => numberOfFreqIntervals.ToString()
        };

        //Converting to forms Frequency
        // 0 = weekly,
        // 1 = fortnightly,
        // 2 = monthly 
        public static int? ToPrilarenValue(this Frequency value) => value switch
        {
            Frequency.F => 1,
            Frequency.M => 2,
            Frequency.W => 0,
            _ => null
        };

        /// <summary>
        /// A null side defaults to today's midnight in UTC. The span is an absolute difference, so
        /// argument order does not matter. Precision 1 keeps a single unit, and because both bounds
        /// default to Day the result is expressed in days.
        /// </summary>
        public static string HumanizeDateRange(this DateTime? t1, DateTime? t2 = null, Humanizer.Localisation.TimeUnit minTimeUnit = Humanizer.Localisation.TimeUnit.Day, Humanizer.Localisation.TimeUnit maxTimeUnit = Humanizer.Localisation.TimeUnit.Day)
        {
            DateTime dt1 = t1 ?? DateTime.UtcNow.AtMidnight();
            DateTime dt2 = t2 ?? DateTime.UtcNow.AtMidnight();
            TimeSpan timeSpan = (dt1 > dt2) ? dt1 - dt2 : dt2 - dt1;
            return timeSpan.Humanize(1, maxUnit: maxTimeUnit, minUnit: minTimeUnit);
        }

        public static decimal AdjustPaymentFrequency(this decimal payment, string currentFrequency, string newFrequency)
            => payment.AdjustPaymentFrequency(currentFrequency.ToFrequency(), newFrequency.ToFrequency());
        
        /// <summary>
        /// Scales the payment by the ratio of the two frequencies' numeric values. It multiplies
        /// before dividing to keep decimal precision, and equal frequencies return the payment
        /// untouched.
        /// </summary>
        public static decimal AdjustPaymentFrequency(this decimal payment, Frequency currentFrequency, Frequency newFrequency)
        {
            if (currentFrequency == newFrequency) return payment;
            return payment * (int)currentFrequency / (int)newFrequency;
        }

        /// <summary>
        /// AddMonths and AddYears clamp to the last valid day, so 31 January plus one month gives
        /// the end of February. H, S, Q and unlisted frequencies return the date unchanged, and a
        /// negative term moves the date backwards.
        /// </summary>
        public static DateTime GetEndDate(this DateTime date, Frequency frequency, int term) => frequency switch
        {
            Frequency.W => date.AddDays(7 * term),
            Frequency.F => date.AddDays(14 * term),
            Frequency.FourWeekly => date.AddDays(28 * term),
            Frequency.M => date.AddMonths(term),
            Frequency.Y => date.AddYears(term),
            _ => date
        };
    }
}
