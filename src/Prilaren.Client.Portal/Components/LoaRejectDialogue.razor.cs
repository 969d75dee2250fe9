/*
 * Rejects a letter of authority as either Rejected or IncorrectCreditor. Submit sets the status
 * and sends the LOA through the letters-of-authority client. CloseDialog then hides the dialog,
 * clears the busy flag and raises IsVisibleChanged and LoaChanged, so the parent sees the outcome.
 */
using Prilaren.Abstractions.Enums;
using Prilaren.Client.Portal.FormViewModels;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Prilaren.Abstractions.Dtos.LettersOfAuthority;
using Prilaren.Abstractions.Validators.Loa;

namespace Prilaren.Client.Portal.Components;

public partial class LoaRejectDialogue
{
	/// <summary>
	/// Static, so every instance of this dialog shares one validator.
	/// </summary>
	public static FluentValidator<LoaRejectValidator> Validation { get; set; } = new FluentValidator<LoaRejectValidator>();

	private bool _isVisible;
	[Parameter]
	public bool IsBusy { get; set; }
	[Parameter]
	public EventCallback<LoaDto> LoaChanged { get; set; }

	[Inject]
	public AllServices Services { get; set; }

	[Parameter]
	public bool IsVisible
	{
		get { return _isVisible; }
		set
		{
			// Re-renders only when the value actually changes.
			if (_isVisible != value)
			{
				_isVisible = value;
				StateHasChanged();
			}
		}
	}

	[Parameter]
	public EventCallback<bool> IsVisibleChanged { get; set; }

	[Parameter]
	public LoaDto Loa { get; set; } = new LoaDto();

	public bool IsRejected { get; set; }

	public void CloseDialog()
	{
		IsVisible = false;
		IsRejected = false;
		IsVisibleChanged.InvokeAsync(false);
		LoaChanged.InvokeAsync(Loa);

	}

	/// <summary>
	/// Returns early if the LOA already has the target status, a submission is in flight or the
	/// reason fails LoaRejectValidator;
	/// IsRejected doubles as the busy flag that swaps both buttons to loading dots.
	/// </summary>
	public async void Submit(bool IncorrectCustomer = false)
	{
		LoaStatus status = IncorrectCustomer ? LoaStatus.IncorrectCreditor : LoaStatus.Rejected;
		if (Loa.Status == status || IsRejected || !Validation.Validate())
			return;
		
		IsRejected = true;
		var previousStatus = Loa.Status;
		try
		{
			Loa.Status = status;

			await Services.LettersOfAuthorityClient.SubmitLOAResponse(Loa);
			
		}
		catch (Exception ex)
		{
			// Puts back the old status so the LOA passed to LoaChanged does not show a rejection
			// that failed to save.
			Loa.Status = previousStatus;
			Services.Logger.LogError(ex, "LOA Rejection Dialogue Error: ");
		}
		finally
		{
			// Runs on success and failure alike, so the dialog always closes and IsRejected
			// clears.
			CloseDialog();
		}
	}

}
