/*
 * Base for Blazor components that let a user accept or reject proposals and browse their
 * supporting documents. A response choice opens a dialog by setting the selected proposal and
 * response. UpdateProposalResponseStatus then sends the new status, asks the derived class to
 * reload through ReloadProposalsServerData, and closes the dialog and documents panel. The
 * OpenDocumentsPanel overloads fetch plan files for a proposal or a package. In upload mode they
 * split those files into an additional-documents section. ProposalFinaliseStyling colours
 * unanswered proposals by how close their deadline is.
 */
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using Prilaren.Client.Services;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;

namespace Prilaren.Client.Portal.Components.ZALVOROProposal;

public abstract class ZALVOROProposalBase : ComponentBase
{
    [Inject]
    public AllServices Services { get; set; }
    public ProposalExpandedDto SelectedProposal { get; set; } = new();
    public PlanDto SelectedProposalPackage { get; set; } = new();
    public FileSectionDto AdditionalFilesSection { get; set; } = new()
        { Title = "Upload Documents", Category = FileTypeCategory.ZALVOROAdditionalDocuments };
    public List<DisplayFileDto> Files { get; set; } = new();
    public string SearchTerm { get; set; }
    public bool IsBusy { get; set; }

    private bool showSupportingDocuments;
    /// <summary>
    /// Every assignment calls StateHasChanged, so opening or closing the panel re-renders without
    /// the caller asking.
    /// </summary>
    public bool ShowSupportingDocuments
    {
        get => showSupportingDocuments;
        set
        {
            showSupportingDocuments = value;
            StateHasChanged();
        }
    }
    
    public bool ShowProposalResponseDialog { get; set; }
    public virtual bool IsUpload { get; set; }
    
    public ProposalResponseType SelectedProposalResponse { get; set; }
    
    //Methods
    public async Task OpenProposalResponseDialog(ProposalExpandedDto proposal, ProposalResponseType responseStatus)
    {
        try
        {
            // Only Accepted or Rejected open the dialog; any other value, such as None, leaves the
            // state untouched.
            if (responseStatus is ProposalResponseType.Accepted or ProposalResponseType.Rejected)
            {
                ShowProposalResponseDialog = true;
                SelectedProposalResponse = responseStatus;
                SelectedProposal = proposal;
                StateHasChanged();
                await Task.Delay(10);
            }
        }
        catch (Exception e)
        {
            Services.Logger.LogError(e, "ZALVORO Open Proposal Error: ");
        }
    }

    public Task CloseProposalResponseDialog()
    {
        try
        {
            ShowProposalResponseDialog = false;
            StateHasChanged();
        }
        catch (Exception e)
        {
            Services.Logger.LogError(e, "ZALVORO Open Proposal Error: ");
        }

        return Task.CompletedTask;
    }
    
    /// <summary>
    /// The status is written onto the passed object before the server call, so it stays set locally
    /// even if the update throws. The finally block closes the response dialog on success and
    /// failure alike.
    /// </summary>
    public virtual async Task UpdateProposalResponseStatus(ProposalExpandedDto proposal, ProposalResponseType status)
    {
        try
        {
            proposal.Response = status;
            await Services.CreditorClient.UpdateProposalStatus(proposal);
            await ReloadProposalsServerData();
            await CloseOpenDialogs();
        }
        catch (Exception e)
        {
            Services.Logger.LogError(e, "ZALVORO Open Proposal Error: ");
            await Services.App.DisplayMessage("Failed to update proposal status.", OkayLevel.Error);
        }
        finally
        {
            await CloseProposalResponseDialog();
        }
    }

    public virtual Task CloseOpenDialogs()
    {
        ShowSupportingDocuments = false;
        StateHasChanged();
        return Task.CompletedTask;
    }
    
    public virtual async Task OpenDocumentsPanel(ProposalExpandedDto proposal)
    {
        IsBusy = true;
        try
        {
            SelectedProposal = proposal;
            // Files is replaced wholesale on each open, so the previous proposal's list is
            // discarded.
            Files = await Services.AdminClient.GetPlanFiles(SelectedProposal.ToPlanDto());
            if (IsUpload)
            {
                var forCreditor = Files.Where(x => x.Category == FileTypeCategory.ZALVOROAdditionalDocuments).ToList();
                // Clearing first keeps repeated opens from piling up duplicates in the upload
                // section.
                AdditionalFilesSection.Files.Clear();
                AdditionalFilesSection.Files.AddRange(forCreditor);
                // Removes from Files each entry found in forCreditor, so those documents show only
                // in the upload section.
                Files.RemoveAll(forCreditor.Contains);
            }
            else
            {
                // Viewer mode marks just the first file active; with an empty list nothing is
                // marked.
                for (var i = 0; i < Files.Count; i++)
                {
                    Files[i].IsActive = i == 0;
                }
            }
            ShowSupportingDocuments = true;
        }
        catch (Exception e)
        {
            await Services.App.DisplayMessage(e);
        }
        finally
        {
            IsBusy = false;
        }
    }
    
    /// <summary>
    /// Package overload: builds the selected proposal from an empty ProposalDto plus the package.
    /// Unlike the other overload, it leaves the IsActive flags as fetched in viewer mode.
    /// </summary>
    public async Task OpenDocumentsPanel(PlanDto proposalPackage)
    {
        IsBusy = true;
        try
        {
            var proposal = new ProposalDto();
            SelectedProposal = proposal.ToProposalExpanded(proposalPackage);
            Files = await Services.AdminClient.GetPlanFiles(proposalPackage);
            if (IsUpload)
            {
                var forCreditor = Files.Where(x => x.Category == FileTypeCategory.ZALVOROAdditionalDocuments).ToList();
                AdditionalFilesSection.Files.Clear();
                AdditionalFilesSection.Files.AddRange(forCreditor);
                Files.RemoveAll(forCreditor.Contains);
            }
            ShowSupportingDocuments = true;
        }
        catch (Exception e)
        {
            await Services.App.DisplayMessage(e);
        }
        finally
        {
            IsBusy = false;
        }
    }
    
    /// <summary>
    /// Returns inline CSS only for unanswered proposals. For example, with the deadline one day
    /// away, deadline minus 2 days is already past, giving the error colour. With it five days
    /// away, only the 7-day check passes, giving the warning colour. With it ten days away, or with
    /// no deadline, the lifted comparison is false and the result is empty.
    /// </summary>
    public static string ProposalFinaliseStyling(ProposalExpandedDto proposal)
    {
        if (proposal.Response != ProposalResponseType.None) return string.Empty;
        
        if (proposal.ResponseDeadline?.AddDays(-2) <= DateTime.UtcNow)
        {
            return "color: var(--mud-palette-error);";
        }
        if (proposal.ResponseDeadline?.AddDays(-7) <= DateTime.UtcNow)
        {
            return "color: var(--mud-palette-warning);";
        }
        
        return string.Empty;
    }
    
    /// <summary>
    /// Called after a status update so derived components can refresh their proposal lists.
    /// </summary>
    public abstract Task ReloadProposalsServerData();
}
