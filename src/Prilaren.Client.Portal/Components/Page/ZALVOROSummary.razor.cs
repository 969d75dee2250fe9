/*
 * Drives a plan summary page from the parent page's store, reached through BindingContext. On load
 * it looks for a file named in the URL's "file" query parameter, fetches its content and opens the
 * document viewer if one is found. The static and instance helpers split proposals into included
 * and excluded debts by creditor response. Payment status per step and overall completion are
 * derived from the commencement date and the count of payments with a positive credit amount. The
 * approval method sends the plan to the server and then saves the store locally, guarded by the
 * parent's IsBusy flag.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Web;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Components.ZALVOROProposal;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;
using ProtoBuf.Grpc;
using static Prilaren.Abstractions.Constants.ClientModelExtensions;
using Prilaren.Abstractions.Creditor.ZALVORO;

namespace Prilaren.Client.Portal.Components.Page;

public partial class ZALVOROSummary : ComponentBase
{
	[Inject] private AllServices services { get; set; }

	[Inject] public NavigationManager NavigationManager { get; set; }

	[Inject] public AllServices Services { get; set; }

	[Parameter] public Prilaren.Client.Portal.Pages.Summary BindingContext { get; set; }

	private FileDto? SelectedFile { get; set; }

	protected override async Task OnInitializedAsync()
	{
		await base.OnInitializedAsync();

		// Call FindMatchingFile on load
		SelectedFile = await FindMatchingFile();


		// Automatically show the document viewer if a file is found
		if (SelectedFile != null)
		{
			// The flag sits on the parent page, so StateHasChanged is called to re-render with the
			// viewer open.
			BindingContext.ShowDocumentViewer = true;
			StateHasChanged();
		}
	}

	/// <summary>
	/// Keeps debts with no response yet or an accepted one; a response not listed here or in
	/// GetExcludedDebts falls in neither list.
	/// </summary>
	public static List<ProposalDto> GetIncludedDebts(List<ProposalDto> proposals)
	{
		return proposals.Where(x => x.Response is ProposalResponseType.None or ProposalResponseType.Accepted)
			.ToList();
	}

	public static List<ProposalDto> GetExcludedDebts(List<ProposalDto> proposals)
	{
		return proposals.Where(x => x.Response
					   is ProposalResponseType.Rejected
					   or ProposalResponseType.Postponed
					   or ProposalResponseType.RejectedWithCounterOffer)
			.ToList();
	}

	/// <summary>
	/// Returns null rather than false when the store or its proposal list is null.
	/// </summary>
	public bool? HasIncludedDebts()
	{
		return BindingContext.Store?.Proposals?.Any(x =>
			x.Response is ProposalResponseType.None or ProposalResponseType.Accepted);
	}

	public bool? HasExcludedDebts()
	{
		return BindingContext.Store?.Proposals?.Any(x => x.Response
														 is ProposalResponseType.Rejected
														 or ProposalResponseType.Postponed
														 or ProposalResponseType.RejectedWithCounterOffer);
	}

	public async Task UpdateFinalCustomerApproval()
	{
		// IsBusy is shared with the parent page, so a second approval cannot start while another
		// operation is running.
		if (BindingContext.IsBusy)
		{
			await BindingContext.Services.App.DisplayMessage("Please wait for the current operation to complete.",
				OkayLevel.Warning);
			return;
		}

		BindingContext.IsBusy = true;

		if (BindingContext.Store.Plan == null)
		{
			// This early return is outside the try, so the finally block would not clear the flag;
			// it is cleared here.
			BindingContext.IsBusy = false;
			await BindingContext.Services.App.DisplayMessage("Your ZALVORO could not be found.", OkayLevel.Warning);
			return;
		}

		try
		{
			// The plan returned by the server replaces the stored one before the store is written
			// to local storage, so the saved copy reflects the server's result.
			BindingContext.Store.Plan = await Services.AppFormClient.UpdateFinalPaymentApproved(BindingContext.Store.Plan);

			await Services.Users.UpdateStoreToLocalStorage();
		}
		catch (Exception e)
		{
			// Failures are logged and the customer is told the approval was not saved.
			Services.Logger.LogError(e,
				$"Update Final Customer Approval Error: {BindingContext.Store.Plan?.PlanId:N}");
			await BindingContext.Services.App.DisplayMessage("Your approval could not be saved. Please try again.",
				OkayLevel.Warning);
		}
		finally
		{
			BindingContext.IsBusy = false;
		}
	}

	public bool IsInVoting()
	{
		return BindingContext.Store.Plan?.Status == StatusLstId.ZALVOROCreditorsVoting631;
	}

	public string IsPaid(int paymentNumber)
	{
		var commencementDate = BindingContext.Store.Plan?.CommencementDate?.Date;
		var paymentDue = commencementDate?.AddDays(7);
		// If the plan or its commencement date is missing, this comparison is false and the step
		// gets an empty status.
		if (commencementDate <= paymentDue)
		{
			var numberOfPayments = BindingContext.Store.ProposalPayments?.Count(x => x.CreditAmount > decimal.Zero) ??
									 0;
			// Each paid payment shifts the expected date by a month. For example, with a start of
			// 1 Mar, due 8 Mar, and 2 payments, this is 1 May. Step 3 then gets an empty string
			// until 8 May has passed.
			var dateOfPayment = commencementDate?.AddMonths(numberOfPayments);
			if (numberOfPayments < paymentNumber)
			{
				// An unpaid step is marked missed only once seven days past its expected date have
				// elapsed; until then it gets no status.
				return DateTime.Now.Date > dateOfPayment?.AddDays(7) ? "missed" : string.Empty;
			}

			// A step numbered at or below the count of positive payments is shown as paid,
			// whatever its date.
			return "paid";
		}

		return string.Empty;
	}

	public bool IsComplete()
	{
		var dateNow = DateTime.Now.Date;
		// For a start of 1 Mar this is 8 Jun, three months plus the seven-day grace period.
		var date = BindingContext.Store.Plan?.CommencementDate?.AddMonths(3).Date.AddDays(7);
		var paid = BindingContext.Store.ProposalPayments?.Count(x => x.CreditAmount > decimal.Zero);
		// One payment more than the term is required, so a term of 3 needs 4 positive payments;
		// any null value makes the result false.
		var term = BindingContext.Store.Plan?.Term + 1;

		if (dateNow >= date)
		{
			return paid == term;
		}

		return false;
	}

	public string ExtractFileNameFromUrl()
	{
		var fileName = string.Empty;
		try
		{
			if (NavigationManager != null && !string.IsNullOrEmpty(NavigationManager.Uri))
			{
				var uri = new Uri(NavigationManager.Uri);
				var fileQueryParam =
					System.Web.HttpUtility.ParseQueryString(uri.Query)["file"]; // Use fully qualified HttpUtility
				// Returns an empty string when the parameter is absent or the URL cannot be
				// parsed, since errors are only logged.
				if (!string.IsNullOrEmpty(fileQueryParam)) fileName = System.Web.HttpUtility.UrlDecode(fileQueryParam);
			}
		}
		catch (Exception ex)
		{
			Services.Logger.LogError(ex, "File Name Extraction Error");
		}

		return fileName;
	}

	/// <summary>
	/// Matches the URL file name case-insensitively across all sections, skipping null sections and
	/// files, and returns null if nothing matches or an error is logged.
	/// </summary>
	public async Task<FileDto?> FindMatchingFile()
	{
		FileDto? matchedFile = null;

		try
		{
			var decodedFilename = ExtractFileNameFromUrl();

			if (BindingContext?.Store?.Files?.FileSections != null)
			{
				// Convert the decoded filename to lowercase once
				var lowerCaseDecodedFilename = decodedFilename.ToLowerInvariant();

				// Perform case-insensitive comparison using the lowercase filename
				matchedFile = BindingContext.Store.Files.FileSections
					.SelectMany(section => section?.Files ?? Enumerable.Empty<FileDto>())
					.FirstOrDefault(file => file?.FileName?.ToLowerInvariant() == lowerCaseDecodedFilename);

				if (matchedFile != null)
				{
					var content = await services.AccountClient.GetFileAsync(new FileDto
						{ FileName = matchedFile.FileName, SharePointId = matchedFile.SharePointId });

					// The content is embedded as a base64 PDF data URL on the matched store entry,
					// which the viewer can show without another request.
					matchedFile.Link = $"data:application/pdf;base64,{content}";
				}
			}
		}
		catch (Exception ex)
		{
			Services.Logger.LogError(ex, "File Matching Error");
		}

		return matchedFile;
	}
}
