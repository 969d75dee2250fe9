/*
 * Pins the Frequency helpers. They parse text to a Frequency, convert between frequencies through
 * payments per year, give approximate day lengths, word a count of periods, add a term to a date,
 * and map to the Prilaren value. Several of them fall back to a default for unknown input rather
 * than throwing.
 */
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Forms;

namespace Prilaren.Abstractions.Tests;

public class FrequencyExtensionsTests
{
    [Theory]
    [InlineData("Weekly", Frequency.W)]
    [InlineData("weekly", Frequency.None)]  // exact, case-sensitive match
    [InlineData("X", Frequency.Y)]
    [InlineData("4", Frequency.FourWeekly)]
    public void ToFrequencyMatchesCodesAndNames(string text, Frequency expected) =>
        Assert.Equal(expected, text.ToFrequency());

    [Fact]
    public void FrequencyPerYearFallsBackToWeekly() => Assert.Equal(52, "nonsense".GetFrequencyPerYear());

    [Theory]
    [InlineData(Frequency.M, 30)]
    [InlineData(Frequency.Q, 1)]  // not listed
    public void DayFrequencyUsesApproximateLengths(Frequency frequency, int days) =>
        Assert.Equal(days, frequency.GetDayFrequency());

    [Theory]
    [InlineData(5, Frequency.S, "2 years and a half")]
    [InlineData(1, Frequency.S, "half a year")]
    [InlineData(1, Frequency.M, "1 month")]
    [InlineData(3, Frequency.F, "3 fortnights")]
    [InlineData(2, Frequency.Q, "2")]
    public void HumaniseFrequencyWordsTheTerm(int count, Frequency frequency, string expected) =>
        Assert.Equal(expected, count.HumaniseFrequency(frequency));

    [Theory]
    [InlineData(1300, "Monthly", "Weekly", 300)]  // 1300 x 12 / 52
    [InlineData(100, "Weekly", "W", 100)]
    public void AdjustPaymentFrequencyScalesByPaymentsPerYear(double payment, string from, string to, double expected) =>
        Assert.Equal((decimal)expected, ((decimal)payment).AdjustPaymentFrequency(from, to));

    [Theory]
    [InlineData(Frequency.F, 2, "2024-02-28")]
    [InlineData(Frequency.M, 1, "2024-02-29")]  // calendar months clamp to the month's end
    [InlineData(Frequency.Q, 3, "2024-01-31")]  // unchanged
    public void EndDateAddsTheTerm(Frequency frequency, int term, string expected) =>
        Assert.Equal(DateTime.Parse(expected), new DateTime(2024, 1, 31).GetEndDate(frequency, term));

    [Theory]
    [InlineData(Frequency.M, 2)]
    [InlineData(Frequency.Y, null)]
    public void PrilarenValueCoversOnlyWeeklyFortnightlyMonthly(Frequency frequency, int? expected) =>
        Assert.Equal(expected, frequency.ToPrilarenValue());
}
