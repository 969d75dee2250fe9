/*
 * A base for a letters-of-authority page that keeps a search term, dialog and viewer flags, and
 * the currently selected LoaDto. Every handler stores the chosen item, then triggers a re-render
 * or submits a response. Exceptions are logged and not rethrown.
 */
#nullable enable
using Prilaren.Abstractions.Dtos.LettersOfAuthority;
using Prilaren.Abstractions.Enums;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using ProtoBuf.Grpc;

namespace Prilaren.Client.Portal.Pages.Clients;

public abstract class LoaBase : ComponentBase
{
    public string? SearchTerm { get; set; }
    public bool IsBusy { get; set; }
    public bool ToggleLoaConfirmDialog { get; set; }
    public bool ToggleLoaRejectDialog { get; set; }
    public bool ShowLoa { get; set; }

    [Inject]
    public AllServices Services { get; set; } = default!;

    public LoaDto SelectedLoa { get; set; } = new LoaDto();

    /// <summary>
    /// The flag is flipped on each call, but the selection is overwritten either way, so closing
    /// the dialog also reselects the passed item.
    /// </summary>
    public void ToggleConfirmDialog(LoaDto selected)
    {
        try
        {
            ToggleLoaConfirmDialog = !ToggleLoaConfirmDialog;
            SelectedLoa = selected;
            StateHasChanged();
        }
        catch (Exception e)
        {
            Services.Logger.LogError(e, "LOA Confirmation Dialogue Error: ", Array.Empty<object>());
        }
    }

    public void ShowLoaPDF(LoaDto selected)
    {
        try
        {
            // ShowLoa is only ever set to true here; nothing in this class sets it back.
            ShowLoa = true;
            SelectedLoa = selected;
            StateHasChanged();
        }
        catch (Exception e)
        {
            Services.Logger.LogError(e, "LOA PDF Error: ", Array.Empty<object>());
        }
    }

    public void ToggleRejectDialog(LoaDto selected)
    {
        try
        {
            ToggleLoaRejectDialog = !ToggleLoaRejectDialog;
            SelectedLoa = selected;
            StateHasChanged();
        }
        catch (Exception e)
        {
            Services.Logger.LogError(e, "LOA Confirmation Dialogue Error: ", Array.Empty<object>());
        }
    }

    /// <summary>
    /// An item that is already Revoked returns at once, without calling the client.
    /// </summary>
    public async Task RevokeLoa(LoaDto selected)
    {
        const LoaStatus loaStatus = LoaStatus.Revoked;
        if (loaStatus == selected.Status)
        {
            return;
        }

        var previousStatus = selected.Status;
        try
        {
            // The status is changed on the DTO before submitting because the DTO itself is what
            // gets sent. If the call throws, the previous status is restored so the item does not
            // stay marked as revoked.
            selected.Status = loaStatus;
            await Services.LettersOfAuthorityClient.SubmitLOAResponse(selected);
        }
        catch (Exception e)
        {
            selected.Status = previousStatus;
            Services.Logger.LogError(e, "LOA Rejection Dialogue Error: ", Array.Empty<object>());
        }
    }
}
