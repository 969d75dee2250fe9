/*
 * Fifth application-form step: on initialisation it loads the calculation constants and, for
 * admins, the occupation description before running the base initialisation. Each unsecured debt's
 * percentage is measured against a total that excludes contingent debts and adds the shortfall.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Prilaren.Client.Portal.Layouts;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;

namespace Prilaren.Client.Portal.Components.ApplicationForm;

public partial class StepFive : BaseApplicationFormPages
{

    /// <summary>
    /// Yields an empty string when no occupation code matches FormData.OccupationCode.
    /// </summary>
    private async Task<string> OccupationCodeToString()
		=> (await Services.AppFormClient.GetOccupationCodes()).FirstOrDefault(occ => occ.Code == FormData.OccupationCode)?.Description ?? string.Empty;

    /// <summary>
    /// Recomputed on every access, so percentages follow current form data.
    /// </summary>
    private double UnsecuredDebtsAmountOwingTotal =>
		FormData.UnsecuredDebts.ExcludeContingent().TotalAmountOwing()
			.AddShortfall(FormData);
	
	private double UnsecuredDebtPercentageWithShortfall(UnsecuredDebtsModel unsecuredDebt)
		=> unsecuredDebt.DebtPercentage(UnsecuredDebtsAmountOwingTotal);

    protected override async Task OnInitializedAsync()
    {
        // Loaded before base initialisation runs.
        CalcConstants = await Services.AppFormClient.FetchInformalConstants();

		if (IsAdmin)
		{
			OccupationCodeDescription = await OccupationCodeToString();
		}

        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Toggles the overlay
    /// </summary>
    public bool ShowOverlay { get; set; } = false;
    public Task ToggleOverlay()
    {
        ShowOverlay = !ShowOverlay;
        // Requests a re-render so the overlay change appears at once.
        StateHasChanged();
        return Task.CompletedTask;
    }
}
