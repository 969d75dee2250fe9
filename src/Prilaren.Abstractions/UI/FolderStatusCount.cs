/*
 * Records that pair a status or solution with a count and print it as its label followed by the
 * count in parentheses.
 */
using Prilaren.Abstractions.Extensions;

namespace Prilaren.Abstractions.UI;

public record FolderStatusCount(StatusLstId Status, int Count, GarraVio Tenant)
{
    public override string ToString() => $"{Status.GetStatusId()} ({Count})";
}

public record SolutionsCount(ReviveSuggestion Solution, int Count)
{
    public override string ToString() => $"{Solution.GetDescription("Debt Management Solution")} ({Count})";
}
