/*
 * Maps the optional route segment to a suggestion value, sets the login mode or disclaimer
 * visibility each time parameters arrive, and lets the user accept the disclaimer.
 */
using Prilaren.Abstractions;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Services;
using MudBlazor;
using System;
using System.Threading.Tasks;

namespace Prilaren.Client.Portal.CreditorPages;

[Microsoft.AspNetCore.Authorization.Authorize(Roles = $"{Roles.creditor},{Roles.dwa}")]
[Microsoft.AspNetCore.Components.Layout(typeof(PartnerLayout))]
[Microsoft.AspNetCore.Components.Route("/accounts/{Solution?}")]
public partial class DebtorAccounts
{
    private ReviveSuggestion _solution;
    private bool ShowDisclaimer { get; set; } = false;
    [Microsoft.AspNetCore.Components.Parameter] public string? Solution
    {
        // Only the two known slugs map to specific values; any other text, or null when the
        // segment is omitted, gives NoSolutionSelected.
        set => _solution = value switch
        {
            "temporary-hardship-plans" => ReviveSuggestion.STHA,
            "informal-agreements" => ReviveSuggestion.InformalAgreement,
            _ => ReviveSuggestion.NoSolutionSelected
        };
    }


    protected override void OnParametersSet()
    {
        // For dwa users ShowDisclaimer is left untouched, so it keeps its value, false by default.
        if (services.JwtStore.GetCurrentUser().IsInRole(Roles.dwa))
            _loginMode = PortalUser.AdminAssumePartner;
        else {
            // determine showdisclaimer...
            ShowDisclaimer = !services.Users.Store.AcceptedDisclaimer;

        }

        base.OnParametersSet();
    }

    private async Task AcceptDisclaimer()
    {
        // The UI and in-memory flag change before the server call, so if that call throws, the
        // flag stays true but local storage is not updated.
        try {
            ShowDisclaimer = false;
            services.Users.Store.AcceptedDisclaimer = true;
            await services.CreditorClient.AcceptDisclaimerTerms();
            await services.Users.UpdateStoreToLocalStorage();
        }
        catch (Exception ex) {
            await services.App.DisplayMessage(ex);
        }
    }
}
