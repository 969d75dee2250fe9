/*
 * Tests page access and tab choice. PageRoutes.HasAccessTo and GetSubTabRoutes read the user's
 * role claims and a ReviveDataStoreDto: the current folder progress, selected solution, tenant,
 * feature flags and signing envelopes. Each test builds one user and one store and asks about one
 * route or the tab list.
 */
using System.Security.Claims;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;

namespace Prilaren.Abstractions.Tests;

public class UserRoutingTests
{
    // As the portal builds its user: role claims under "role".
    static ClaimsPrincipal User(params string[] roles) =>
        new(new ClaimsIdentity(roles.Select(r => new Claim("role", r)), "Identity.Application", "name", "role"));

    /// <summary>
    /// The store holds one Current folder status, so its Progress is the stage the routes read.
    /// </summary>
    static ReviveDataStoreDto Store(Progress status, ReviveSuggestion solution = ReviveSuggestion.DebtAgreement, GarraVio tenant = GarraVio.IAS) => new()
    {
        Contact = new ContactDto { FolderStatuses = [new StatusDto { State = State.Current, Progress = status }] },
        FormData = new AppFormDataModel { SelectedSolution = solution },
        Tenant = tenant,
        Features = new(),
    };

    [Theory]
    [InlineData("superuser", GarraVio.DS, true)]
    [InlineData("debtor", GarraVio.DS, false)]
    [InlineData("debtor", GarraVio.IAS, true)]
    public void ApplicationFormIsClosedOnDsExceptForSuperusers(string role, GarraVio tenant, bool allowed) =>
        Assert.Equal(allowed, PageRoutes.ApplicationForm.HasAccessTo(User(role), Store(Progress.ApplicationInProgress, tenant: tenant)));

    [Theory]
    [InlineData(ReviveSuggestion.Bankruptcy, false, Progress.UploadingDocuments, false)]
    [InlineData(ReviveSuggestion.Bankruptcy, true, Progress.UploadingDocuments, true)]
    [InlineData(ReviveSuggestion.DebtAgreement, false, Progress.ApplicationInProgress, true)]
    [InlineData(ReviveSuggestion.DebtAgreement, false, Progress.AuthorizeConfirm, false)]
    [InlineData(ReviveSuggestion.DebtAgreement, false, Progress.OnlineFormSubmit, true)]   // a form in compliance review
    public void UploadOpensUntilUploadStageAndAfterBankruptcyForm(ReviveSuggestion solution, bool submitted, Progress status, bool allowed)
    {
        var store = Store(status, solution);
        store.BankruptcyForm = new BankruptcyFormModel { IsSubmit = submitted };
        Assert.Equal(allowed, PageRoutes.Upload.HasAccessTo(User("debtor"), store));
    }

    [Theory]
    [InlineData(Progress.Active, ReviveSuggestion.DebtAgreement, true)]
    [InlineData(Progress.ComplianceReview, ReviveSuggestion.DebtAgreement, false)]
    [InlineData(Progress.ComplianceReview, ReviveSuggestion.STHA, true)]  // an active hardship plan is past pre-active
    public void AgreementPagesNeedACaseNoLongerPreActive(Progress status, ReviveSuggestion solution, bool allowed)
    {
        var store = Store(status, solution);
        // Marks the hardship plan as active; the payments route below reads this along with the
        // solution.
        store.IsZALVOROActive = true;
        // A debt agreement still in compliance review is pre-active and closed, but an active STHA
        // plan opens even at that stage.
        Assert.Equal(allowed, PageRoutes.Payments.HasAccessTo(User("debtor"), store));
    }

    [Theory]
    [InlineData(true, 0, true)]
    [InlineData(true, 1, false)]
    [InlineData(false, 0, false)]
    public void DirectDebitNeedsPaymentsOnAndNoEnvelope(bool payments, int envelopes, bool allowed)
    {
        var store = Store(Progress.AuthorizeConfirm, ReviveSuggestion.STHA);
        store.Features.ZALVORORelease2Payments = payments;
        // Any signing envelope closes the page, as does the payments feature being off.
        store.AnnatureEnvelopes = Enumerable.Range(0, envelopes).Select(_ => new EnvelopeDto()).ToList();
        Assert.Equal(allowed, PageRoutes.DirectDebitDetails.HasAccessTo(User("debtor"), store));
    }

    [Theory]
    [InlineData(Progress.UploadingDocuments, true)]
    [InlineData(Progress.ApplicationInProgress, false)]
    public void PaymentTermsOpenForSthaFromTheUploadStage(Progress status, bool allowed) =>
        Assert.Equal(allowed, PageRoutes.PaymentTermsAndConditions.HasAccessTo(User("debtor"), Store(status, ReviveSuggestion.STHA)));

    [Fact]
    public void UnlistedPagesAreAlwaysAllowed() =>
        Assert.True(PageRoutes.Account.HasAccessTo(User(), Store(Progress.Assessment)));

    [Fact]
    public void PreActiveCasesGetNoSubTabs() =>
        Assert.Empty(User("debtor").GetSubTabRoutes(Store(Progress.ComplianceReview)));

    [Fact]
    public void SthaCaseNotYetActiveGetsOnboardingTabs()
    {
        var store = Store(Progress.ComplianceReview, ReviveSuggestion.STHA);
        store.IsZALVOROActive = true;
        // Tabs come back in this order, and the list is compared in order.
        Assert.Equal([PageRoutes.Summary, PageRoutes.ApplicationForm, PageRoutes.Faq], User("debtor").GetSubTabRoutes(store));
    }

    [Theory]
    [InlineData("debtor", new[] { PageRoutes.Summary, PageRoutes.Creditors, PageRoutes.Payments })]
    [InlineData("admin", new[] { PageRoutes.Summary, PageRoutes.ApplicationForm, PageRoutes.Creditors, PageRoutes.Payments })]
    public void ActiveAgreementTabsShowApplicationToAdminsOnly(string role, PageRoutes[] tabs) =>
        Assert.Equal(tabs, User(role).GetSubTabRoutes(Store(Progress.Active)));
}
