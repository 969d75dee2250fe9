/*
 * Runs a Blazor dialog for confirming a letter of authority. Submit guards against repeat calls,
 * closes at once if the record is already confirmed, and stops on validation failure. Otherwise it
 * sets the status to Confirmed and sends the record through the letters-of-authority client,
 * restoring the old status and showing the error if that call throws. Every path that sends or
 * skips ends in CloseDialog, which hides the dialog and reports visibility and the record back to
 * the parent.
 */
using Prilaren.Abstractions.Dtos.LettersOfAuthority;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Validators.Loa;
using Prilaren.Client.Portal.FormViewModels;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Components;

namespace Prilaren.Client.Portal.Components
{
    public partial class LoaConfirmationDialogue : ComponentBase
    {
        [Parameter] public LoaDto Loa { get; set; } = new();
        [Parameter] public bool IsBusy { get; set; }

        [Inject] public AllServices Services { get; set; }

        [Parameter] public EventCallback<LoaDto> LoaChanged { get; set; }

        /// <summary>
        /// Static, so every instance of this dialog uses this one validator.
        /// </summary>
        public static FluentValidator<LoaConfirmValidator> Validation { get; set; } = new();

        private bool _isVisible = false;

        [Parameter]
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                // Skipping equal values avoids a re-render each time the parent passes the same
                // value again.
                if (_isVisible != value)
                {
                    _isVisible = value;
                    StateHasChanged();
                }
            }
        }

        [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }
        public bool IsConfirmed { get; set; } = false;

        public void CloseDialog()
        {
            IsVisible = false;
            IsConfirmed = false;
            // Neither callback is awaited, so CloseDialog returns before the parent handles them.
            IsVisibleChanged.InvokeAsync(false);
            LoaChanged.InvokeAsync(Loa);

        }

        public async Task Submit()
        {
            // Set during a send, so further clicks while the request is pending do nothing.
            if (IsConfirmed)
            {
                return;
            }

            const LoaStatus requiredStatus = LoaStatus.Confirmed;

            // Nothing is sent when the status is already confirmed, and the dialog just closes; nor
            // when validation fails, and the dialog stays open with its messages, to be submitted
            // again.
            if (requiredStatus == Loa.Status)
            {
                CloseDialog();
                return;
            }

            if (!Validation.Validate())
            {
                return;
            }

            IsConfirmed = true;

            // Kept so the local record can be rolled back if the request throws.
            var previousStatus = Loa.Status;

            try
            {
                Loa.Status = requiredStatus;
                await Services.LettersOfAuthorityClient.SubmitLOAResponse(Loa);
            }
            catch (Exception e)
            {
                Loa.Status = previousStatus;
                await Services.App.DisplayMessage(e.Message, Client.Models.OkayLevel.Error);
            }
            finally
            {
                // Runs on success and failure alike, which also resets IsConfirmed so the dialog
                // can be submitted again.
                CloseDialog();
            }
        }
    }
}
