/*
 * Drives the admin list of new accounts, with TenantContext set to None, and the flow for lodging
 * a proposal. The constructor starts Reload, which fetches the accounts into Debtors and rebuilds
 * the per-consultant, per-status and per-solution counts. OpenProposalPackageLodgeDialog loads a
 * pre-plan into ProposalPackage and opens the panel. CreateProposalPackage submits that package,
 * closes the panel and reloads. DebtorsFilter combines the current selections to decide which
 * debtors are shown.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.UI;
using Prilaren.Client.Extensions;
using Prilaren.Client.Models;
using Prilaren.Client.Services;
using Jacko1394.Json;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Prilaren.Client.Portal.ViewModels;

public class EngagementViewModel : IasViewModel
{
    public override GarraVio TenantContext => GarraVio.None;
    /// <summary>
    /// The count lists are get-only and refilled in place with Clear and AddRange, so anything
    /// bound to them keeps the same instance.
    /// </summary>
    public List<FolderStatusCount> FolderStatuses { get; } = new List<FolderStatusCount>();
    public List<SolutionsCount> Solutions { get; } = new List<SolutionsCount>();
    public IEnumerable<FolderStatusCount> SelectedFolderStatus { get; set; } = new HashSet<FolderStatusCount>();
    public IEnumerable<SolutionsCount> SelectedSolutions { get; set; } = new HashSet<SolutionsCount>();
    public CreatePlanRequest ProposalPackage { get; set; } = new();
    public bool IsOpenProposalPackagePanel { get; set; } = false;

    public EngagementViewModel(AllServices services) : base(services)
    {
        // A constructor cannot await, so the load task is kept in InitSetup for callers to await.
        InitSetup = Reload();
    }

    protected override async Task Reload()
    {
        IsBusy = true;
        try
        {
            // When a debtor contact is loaded, its contact and summary are logged as JSON. They
            // are then replaced by a contact holding only the signed-in user's full name and an
            // empty summary.
            if (Store.Contact is not null)
            {
                _services.Logger.LogInformation($"Clearing Debtor Contact:\n{Store.Contact.ToJson()}");
                Store.Contact = new ContactDto { FullName = _services.JwtStore.GetCurrentUser().GetFullName() };
                _services.Logger.LogInformation($"Clearing Debtor Summary:\n{Store.Summary.ToJson()}");
                Store.Summary = new SummaryDto();
            }
            var engagements = await _services.AdminClient.GetNewAccounts();
            Debtors.Clear();
            Debtors.AddRange(engagements.DAs);
            IsBusy = false;
            // Debtors without a consultant are grouped under the empty string. A group is flagged
            // when its name contains GENERIC in any case, so "generic-admin" is flagged.
            var consultantCounts = Debtors
                .GroupBy(x => x.Consultant ?? string.Empty)
                .Select(x => new ConsultantLogins(new ConsultantCount(x.Key, x.Count(), x.Key.Contains("GENERIC", StringComparison.OrdinalIgnoreCase))))
                .ToList();
            Consultants.Clear();
            Consultants.AddRange(consultantCounts);
            // Grouping by status and tenant together means one status used in two tenants yields
            // two entries. The entries are ordered by status id.
            var folderStatusCounts = Debtors
                .GroupBy(x => new { x.FolderStatus, x.Id.Tenant })
                .Select(x => new FolderStatusCount(x.Key.FolderStatus, x.Count(), x.Key.Tenant))
                .OrderBy(x => x.Status.GetStatusId());
            FolderStatuses.Clear();
            FolderStatuses.AddRange(folderStatusCounts);
            // Solution counts are not sorted, so they keep the order in which each solution first
            // appears in Debtors.
            var solutionCounts = Debtors
                .GroupBy(x => x.GetDebtorSolution())
                .Select(x => new SolutionsCount(x.Key, x.Count()));
            Solutions.Clear();
            Solutions.AddRange(solutionCounts);
        }
        catch (Exception ex)
        {
            await _services.App.DisplayMessage(ex, severity: OkayLevel.Error);
        }
        finally
        {
            IsBusy = false;
        }
    }

    public async Task OpenProposalPackageLodgeDialog(Abstractions.Dtos.ReviveDebtorDto debtor)
    {
        try
        {
            // If fetching the pre-plan throws, ProposalPackage and the panel state stay unchanged
            // and a warning is shown.
            var plan = await _services.AdminClient.GetPrePlanDetails(debtor);
            ProposalPackage = plan;
            IsOpenProposalPackagePanel = true;
        }
        catch (Exception ex)
        {
            await _services.App.DisplayMessage(ex, "Failed to Open Proposal", severity: OkayLevel.Warning);
        }
    }

    public async Task CreateProposalPackage()
    {
        // This guard ignores repeat calls while a load or another submission is running.
        if (IsBusy) return;
        IsBusy = true;
        try
        {
            // If the submission throws, the panel stays open with the same package, so the user
            // can try again.
            await _services.AdminClient.CreatePlanProposals(ProposalPackage);
            IsOpenProposalPackagePanel = false;
            await Reload();
        }
        catch (Exception ex)
        {
            await _services.App.DisplayMessage(ex, "Failed to Create Proposal.", severity: OkayLevel.Warning);
        }
        finally { IsBusy = false; }
    }

    public override bool DebtorsFilter(Abstractions.Dtos.ReviveDebtorDto debtor)
    {
        // Chains the solution, folder status, search text and consultant filters; the last call
        // yields the bool result.
        return debtor
            .SolutionsFilter(SelectedSolutions)
            .FolderStatusFilter(SelectedFolderStatus)
            .TextFilter(SearchTerm)
            .ConsultantFilter(SelectedConsultant);
    }
}
