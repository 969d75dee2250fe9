/*
 * Covers the row predicates behind the engagement table's filters. SolutionsFilter and
 * FolderStatusFilter return the matching count entry, or null when the row is filtered out.
 * ConsultantFilter returns a bool. The solution filter first resolves one solution per debtor
 * through a fixed order of fields and then looks for it among the chosen counts.
 */
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.UI;

namespace Prilaren.Abstractions.Tests;

/// <summary>The rules behind the engagement table's solution and folder status filters.</summary>
public class EngagementFilterTests
{
    /// <summary>
    /// In every row the available solutions are InformalAgreement and DebtAgreement. The last row's
    /// Bankruptcy suggestion is not among them, so the first valid available one, DebtAgreement, is
    /// used.
    /// </summary>
    [Theory]
    [InlineData(ReviveSuggestion.InformalAgreement, false, ReviveSuggestion.DebtAgreement, ReviveSuggestion.InformalAgreement)]   // a chosen solution wins
    [InlineData(null, true, ReviveSuggestion.DebtAgreement, ReviveSuggestion.STHA)]                                          // then a hardship plan selection
    [InlineData(null, false, ReviveSuggestion.InformalAgreement, ReviveSuggestion.InformalAgreement)]                        // then a suggestion that is available
    [InlineData(null, false, ReviveSuggestion.Bankruptcy, ReviveSuggestion.DebtAgreement)]                                   // else the first valid one available
    public void Solution_filter_reads_the_debtors_solution_in_order(ReviveSuggestion? solution, bool zalvoro, ReviveSuggestion suggestion, ReviveSuggestion filtered)
    {
        var debtor = new ReviveDebtorDto
        {
            Solution = solution, IsSelectedZALVORO = zalvoro, Suggestion = suggestion,
            AvailableSolutions = [ReviveSuggestion.InformalAgreement, ReviveSuggestion.DebtAgreement]
        };

        // The resolved solution matches a one-entry filter list; SMS is never the resolved value
        // in these rows, so that filter yields null.
        Assert.NotNull(debtor.SolutionsFilter([new SolutionsCount(filtered, 1)]));
        Assert.Null(debtor.SolutionsFilter([new SolutionsCount(ReviveSuggestion.SMS, 1)]));
    }

    [Theory]
    [InlineData(StatusLstId.DocumentsSigned, GarraVio.ADA, true)]
    [InlineData(StatusLstId.DocumentsSigned, GarraVio.IAS, false)]   // the same status on another tenant
    [InlineData(StatusLstId.DocumentsSent, GarraVio.ADA, false)]
    public void Folder_status_filter_needs_the_status_on_the_same_tenant(StatusLstId status, GarraVio tenant, bool shown)
    {
        // The debtor is fixed at DocumentsSigned on tenant ADA; each row varies only the filter
        // entry.
        var debtor = new ReviveDebtorDto { FolderStatus = StatusLstId.DocumentsSigned, Id = new IdDto { Tenant = GarraVio.ADA } };

        // A match needs both the status and the tenant to equal the debtor's.
        Assert.Equal(shown, debtor.FolderStatusFilter([new FolderStatusCount(status, 1, tenant)]) is not null);
        // An empty filter list returns a non-null result, so choosing nothing hides no rows.
        Assert.NotNull(debtor.FolderStatusFilter([]));
    }

    [Fact]
    public void The_blank_consultant_choice_keeps_the_contacts_with_no_consultant()
    {
        // A count whose consultant name is empty stands for the blank choice in the consultant
        // list.
        ConsultantLogins[] blank = [new(new ConsultantCount(string.Empty, 2, false))];

        // A contact with no consultant set passes the blank choice; one with a consultant does
        // not.
        Assert.True(new ReviveContactDto().ConsultantFilter(blank));
        Assert.False(new ReviveContactDto { Consultant = "Morgan Example" }.ConsultantFilter(blank));
    }
}
