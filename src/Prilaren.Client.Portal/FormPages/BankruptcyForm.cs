/*
 * A debtor- or admin-only page gathers the additional bankruptcy questions and passes its busy
 * state to the cascaded layout. On load it records its route, seeds the store's form if there is
 * none, and fetches the creditor register used for autocomplete. Submit validates first. It then
 * sends the whole application form, saves the bankruptcy form, reloads the uploaded documents,
 * persists the store locally and moves to the progress page.
 */
using MudBlazor;
using System.Linq.Expressions;
using Fluxor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Forms;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Portal.Models.PageRouteFlux;


namespace Prilaren.Client.Portal.FormPages;


[Route("/additional-questions")]
[Authorize(Roles = "debtor,admin")]
[Layout(typeof(MainLayoutRevised))]
public partial class BankruptcyForm : MainLayoutRevised
{
	#region Layout Logic

	[CascadingParameter] private MainLayoutRevised MainLayout { get; set; } = null!;

	/// <summary>
	/// Reads and writes go to the cascaded layout instance, so the enclosing layout shows the
	/// spinner rather than this derived instance.
	/// </summary>
	public override bool IsBusy
	{
		get => MainLayout.IsBusy;

		set => MainLayout.IsBusy = value;
	}
	#endregion


	protected override void OnInitialized()
	{
		Dispatcher.Dispatch(new SetPageRouteAction(PageRoutes.BankruptcyForm));
		base.OnInitialized();
	}

	protected override async Task OnInitializedAsync()
	{
		try
		{
			// The null-coalescing assignment keeps a form already in the store, such as one
			// restored from local storage. A new form gives every repeating section one empty
			// entry.
			Store.BankruptcyForm ??= new()
			{
				ChildSupportReceived = [new()],
				ChildSupportToPay = [new()],
				FamilyLawProceedings = [new()],
				LegalActionsCreditors = [new()],
				SuperFunds = [new()],
				SuperFundContributors = [new()],
				LumpSumSuperContributions = [new()],
				SuperPayouts = [new()],
				BankAccounts = [new()],
				MoneyOwed = [new()],
				GiftedAssets = [new()],
				AssetsHeldByOther = [new()],
				ContributedAssets = [new()],
				CreditorPayments = [new()],
				Businesses = [new()],
				Companies = [new()],
				Trusts = [new()]
			};

			_daCreditorsRegister = await Services.AppFormClient.GetCreditorPrefill();
		}
		catch (Exception e)
		{
			Services.Logger.LogError(e, "Bankruptcy Form OnInitializedAsync Error: ");
		}
		finally
		{
			// Runs even when the prefill call fails, so the page is never left busy after loading.
			IsBusy = false;
		}

		await base.OnInitializedAsync();
	}


	private async Task Submit()
	{
		IsBusy = true;

		try
		{
			if (Validation.Validate())
			{
				if (Store.BankruptcyForm != null)
				{
					// The flag is set before either save call, so both the application form data
					// and the bankruptcy form record the submission.
					Store.BankruptcyForm.IsSubmit = true;

					var returnedMessage = await Services.AppFormClient.UpdateApplicationFormOFE(new UpdateApplicationFormDto
					{
						ApplicationFormData = Store.FormData,
						ProgressTracker = Store.AppFormProgress ?? []
					});

					// Only Admins can display logs from the server
					if (returnedMessage.Message != null
						&& Services.JwtStore.GetCurrentUser().IsInRole("admin"))
					{
						await Services.App.DisplayMessage(returnedMessage.Message, OkayLevel.Warning);
					}


					// Save form state to server
					await Services.AppFormClient.UpdateBankruptcyForm(Store.BankruptcyForm);

					// The document list is fetched again after saving.
					Store.Files = await Services.AppFormClient.GetUploadDocuments();

					await Services.Users.UpdateStoreToLocalStorage();

					await PageRouteTabChanged(PageRoutes.Progress);
				}
			}
			else
			{
				// wait to allow activation of invalid elements
				await Task.Delay(10);
				await Services.Javascript.ErrorNavigation();
			}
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

	private Task<IEnumerable<string>> AutoCompleteSearch(string value)
	{
		// Matching is a case-insensitive substring test, so "ank" matches "Bank Ltd". An empty
		// value matches every creditor.
		return Task.FromResult(from x in _daCreditorsRegister where x.DisplayName.Contains(value, StringComparison.OrdinalIgnoreCase) select x.DisplayName);
	}
}
