/*
 * Admin-only page that fetches the creditor login data and stores it on the shared user store. It
 * then renders DebtorListForCreditors in admin mode for the solution picked by the optional route
 * segment. Nothing is drawn until that fetch has finished.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Portal.CreditorPages;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ProtoBuf.Grpc;

namespace Prilaren.Client.Portal.AdminPages;

[Authorize(Roles = "admin")]
[Layout(typeof(AdminLayout))]
[Route("/admin/accounts/{Solution?}")]
public class DebtorAccounts : ComponentBase
{
    private ReviveSuggestion _solution;
    private bool _loaded;

    [Parameter]
    public string Solution
    {
        // Any unrecognised or missing route segment falls back to debt agreements, so
        // "/admin/accounts" alone shows that solution.
        set => _solution = value switch
        {
            "temporary-hardship-plans" => ReviveSuggestion.STHA,
            "informal-agreements" => ReviveSuggestion.InformalAgreement,
            _ => ReviveSuggestion.DebtAgreement
        };
    }

    protected override async Task OnInitializedAsync()
    {
        ReviveDataStoreDto store = services.Users.Store;
        CreditorLoginDataDto creditorLoginDataDto = await services.CreditorClient.GetCreditorLoginData(default(CallContext));
        // This is assigned before _loaded is set, so the store already holds the data when the
        // list component is first created.
        store.CP = creditorLoginDataDto;
        _loaded = true;
        await base.OnInitializedAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Blazor renders once while OnInitializedAsync awaits the call, and this check leaves that
        // first render empty.
        if (!_loaded) return;
        __builder.OpenComponent<DebtorListForCreditors>(0);
        __builder.AddComponentParameter(1, "LoginMode", PortalUser.Admin);
        // The list is given the mapped enum value, not the raw route text.
        __builder.AddComponentParameter(2, "Solution", _solution);
        __builder.CloseComponent();
    }

    [Inject] private AllServices services { get; set; }
}
