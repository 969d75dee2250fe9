/*
 * Holds Blazor parameters for a dialog showing a plan and its transactions, and chooses what a
 * backdrop click runs.
 */
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.Dtos;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using MudBlazor;

namespace Prilaren.Client.Portal.Components.ZALVOROProposal;

public partial class PaymentsDialog
{
    [Parameter]
    public PlanDto ProposalPackage { get; set; } = new();

    [Parameter]
    public List<TransactionDto> Payments { get; set; } = [];

    [Parameter]
    public bool IsBusy { get; set; }

    [Parameter]
    public bool DisableBackdrop { get; set; }

    [Parameter]
    public bool IsVisible { get; set; }

    [Parameter]
    public required Func<Task> CloseDialog { get; set; }

    public Func<Task> OnBackdropClick()
    {
        // A disabled backdrop yields a delegate that does nothing, so outside clicks are ignored;
        // otherwise the parent's CloseDialog callback is returned.
        if (DisableBackdrop)
            return () => Task.CompletedTask;

        return CloseDialog;
    }
}
