/*
 * Holds per-consultant counts for display and CSV use; CsvHelper skips IsBad because of [Ignore].
 */
using CsvHelper.Configuration.Attributes;


namespace Prilaren.Abstractions.UI;

public record ConsultantCount(string Name, int CountActive, [Ignore] bool IsBad)
{
    /// <summary>
    /// Shows only the first space-separated word of Name, so "A B" with 4 active gives "(4) A...".
    /// </summary>
    public override string ToString() => $"({CountActive}) {Name.Split(' ').FirstOrDefault()}...";
}


/// <summary>
/// Wraps a ConsultantCount with sign-up totals and percentages that callers fill in.
/// </summary>
public class ConsultantLogins(ConsultantCount consultantCount)
{
    public ConsultantCount Consultant { get; } = consultantCount;
    public int CountSignedUp { get; init; }
    public int CountLastMonth { get; init; }
    public float PercentSignedUp { get; set; }
    public float PercentLastMonth { get; set; }

    public override string ToString() => $"{Consultant.Name.Split(' ').FirstOrDefault()} ({Consultant.CountActive})";
}
