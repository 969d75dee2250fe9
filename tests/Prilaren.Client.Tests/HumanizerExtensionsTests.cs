/*
 * Checks that HumanizeDuration names the gap between two times in its largest whole unit followed
 * by "ago". It also checks that the later time defaults to UtcNow.
 */
using Prilaren.Client.Extensions;

namespace Prilaren.Client.Tests;

public class HumanizerExtensionsTests
{
    /// <summary>
    /// The rows step down from years through months, weeks, days, hours and minutes to seconds. The
    /// 6-days row is one second short of a week, and 60 seconds exactly makes 1 minute.
    /// </summary>
    [Theory]
    [InlineData("2024-01-01", "2025-02-04", "1 year ago")]                      // 400 days, one new year crossed
    [InlineData("2023-01-31", "2023-03-01", "2 months ago")]                    // 29 days over two month boundaries
    [InlineData("2024-03-01", "2024-03-28", "3 weeks ago")]                     // 27 days rounds down
    [InlineData("2024-03-01", "2024-03-08", "1 week ago")]
    [InlineData("2024-03-01T00:00:01", "2024-03-08", "6 days ago")]
    [InlineData("2024-03-01T00:00:00", "2024-03-01T23:59:59", "23 hours ago")]
    [InlineData("2024-03-01T00:00:00", "2024-03-01T00:01:00", "1 minute ago")]
    [InlineData("2024-03-01T00:00:00", "2024-03-01T00:00:59", "59 seconds ago")]
    public void HumanizeDurationPicksTheLargestWholeUnit(string compare, string current, string expected) =>
        Assert.Equal(expected, DateTime.Parse(compare).HumanizeDuration(DateTime.Parse(current)));

    /// <summary>
    /// 330 seconds is 5.5 minutes and reads as 5, so partial units are dropped; the test's own run
    /// time cannot push it to 6.
    /// </summary>
    [Fact]
    public void HumanizeDurationComparesWithUtcNowByDefault() =>
        Assert.Equal("5 minutes ago", DateTime.UtcNow.AddSeconds(-330).HumanizeDuration());
}
