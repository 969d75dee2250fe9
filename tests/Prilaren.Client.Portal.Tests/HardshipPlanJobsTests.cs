/*
 * Tests the temporary hardship plan flow from the admin's, the creditor's and the customer's side,
 * on the in-process backend. LodgePlan signs in as admin, drives EngagementViewModel as the
 * engagement page would to lodge one customer's proposal package, and returns the single plan the
 * admin client then lists. Every test starts from that plan. The tests then check the admin page
 * and admin client calls, switch to the creditor login to answer proposals, or assume the customer
 * to approve the reduced payment. Results are read back through the clients and the rendered
 * markup.
 */
using Bunit;
using MudBlazor;
using Prilaren.Abstractions;
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using Prilaren.Client.Portal.AdminPages;
using Prilaren.Client.Portal.CreditorPages;
using Prilaren.Client.Portal.Services;
using Prilaren.Client.Portal.ViewModels;
using Prilaren.Client.Services;

namespace Prilaren.Client.Portal.Tests;

/// <summary>The temporary hardship plan jobs: the admin's, the creditor's and the customer's, against the stand-in.</summary>
[Collection("backend")]
public sealed class HardshipPlanJobsTests : BackendTests
{
    /// <summary>
    /// Upper bound for each WaitForAssertion on an async render.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);


    /// <summary>As the admin: Quinn Harper's plan lodged from the engagement page's view model.</summary>
    private async Task<PlanDto> LodgePlan()
    {
        await SignIn("admin@example.com", "Admin1234");
        var engagement = Get<EngagementViewModel>();
        // InitSetup loads Debtors; the debtor lookup on the next line depends on it having run.
        await Run(() => engagement.InitSetup);
        // Opening the lodge dialog selects the debtor, and CreateProposalPackage lodges for that
        // debtor, so the two calls must run in this order.
        await Run(() => engagement.OpenProposalPackageLodgeDialog(engagement.Debtors.Single(d => d.Email == "quinn.harper@example.com")));
        await Run(engagement.CreateProposalPackage);
        // The panel closing is the only sign the view model gives that the lodge went through.
        Assert.False(engagement.IsOpenProposalPackagePanel);
        // Single holds because each test's backend starts empty of plans, so only the plan just
        // lodged is listed.
        return (await Get<IAdminClient>().GetPlans(new ProposalPackageTableState { PageSize = 25 }))!.Items.Single();
    }

    [Fact]
    public async Task Admin_lodges_a_plan_with_a_proposal_per_creditor_and_attaches_a_file()
    {
        var plan = await LodgePlan();
        ctx.Render<MudPopoverProvider>();
        // The admin's plan page lists the plan under its customer's name with the "Voting" status.
        var page = ctx.Render<AdminZALVORO>();
        page.WaitForAssertion(() => Assert.Contains("Quinn Harper", page.Markup), Wait);
        Assert.Contains("Voting", page.Markup);

        var admin = Get<IAdminClient>();
        var proposals = (await admin.GetPlanProposals(plan))!;
        // 300 less 3 × 2.20 leaves 293.40; split by debt in the ratio 6:3:1, that gives 176.04,
        // 88.02 and 29.34.
        Assert.Equal([176.04m, 88.02m, 29.34m], proposals.Select(p => p.OfferAmount));   // $300 a month less $2.20 a debt, shared by debt
        // No creditor has answered yet, so every response is None.
        Assert.All(proposals, p => Assert.Equal(ProposalResponseType.None, p.Response));

        // The returned file supplies the SharePointId and FileName that the delete call needs.
        var file = (await admin.UploadPlanAdditionalFile(new ProposalPackageUploadFileDto { ProposalPackageId = plan.PlanId, DisplayFileName = "letter.pdf", Category = FileTypeCategory.ZALVOROAdditionalDocuments, Data = [1, 2, 3] }))!;
        // The generated "Hardship Proposal" document is listed first, then the upload.
        Assert.Equal(["Hardship Proposal", "letter.pdf"], (await admin.GetPlanFiles(plan))!.Select(f => f.Title));
        await admin.DeletePlanAdditionalFile(new ProposalPackageUploadFileDto { ProposalPackageId = plan.PlanId, SharePointReference = file.SharePointId, FileName = file.FileName });
        Assert.Equal(["Hardship Proposal"], (await admin.GetPlanFiles(plan))!.Select(f => f.Title));
        // A single payment record carrying the full $300 monthly credit.
        Assert.Equal(300m, (await admin.GetPlanPayments(plan))!.Single().CreditAmount);
    }

    [Fact]
    public async Task Creditor_sees_only_its_proposals_and_answers_them()
    {
        // The plan is lodged as admin; the SignIn that follows switches the session to the
        // creditor login.
        await LodgePlan();
        await SignIn("creditor@example.com", "Creditor123");
        ctx.Render<MudPopoverProvider>();
        var page = ctx.Render<ZALVOROProposals>();
        // The page shows this creditor's reference and account number but not another creditor's
        // reference.
        page.WaitForAssertion(() => Assert.Contains("HBPL-70412", page.Markup), Wait);
        Assert.Contains("4564555500002222", page.Markup);
        Assert.DoesNotContain("CCU-889104", page.Markup);   // Coastal Credit Union's, not this login's

        var creditor = Get<ICreditorClient>();
        // Proposals are fetched through the client; the first is accepted with BPay details and
        // the second rejected with a reason, each sent by its own UpdateProposalStatus call.
        var pending = (await creditor.GetProposals(new ProposalTableState { PageSize = 8 })).Items;
        pending[0].Response = ProposalResponseType.Accepted;
        pending[0].PaymentDetails.PaymentMethod = AccountType.BPay;
        pending[0].PaymentDetails.BillerCode = 75556;
        pending[0].PaymentDetails.CrnReferenceNumber = "4564555500002222";
        await creditor.UpdateProposalStatus(pending[0]);
        pending[1].Response = ProposalResponseType.Rejected;
        pending[1].RejectedReason = "Minimum payments must continue.";
        await creditor.UpdateProposalStatus(pending[1]);

        // The page's outcome filter: the accepted proposal only.
        await Run(() => page.Instance.OnSelectVotingFilterUpdated(ProposalResponseType.Accepted));
        page.WaitForAssertion(() => Assert.DoesNotContain(pending[1].AccountNumber, page.Markup), Wait);
        Assert.Contains(pending[0].AccountNumber, page.Markup);
        // The same outcome filter on the client gives exactly one accepted and one rejected
        // proposal, each with the values sent.
        var accepted = (await creditor.GetProposals(new ProposalTableState { PageSize = 8, SelectedProposalOutcome = ProposalResponseType.Accepted })).Items.Single();
        Assert.Equal(75556, accepted.PaymentDetails.BillerCode);
        Assert.Equal("Minimum payments must continue.", (await creditor.GetProposals(new ProposalTableState { PageSize = 8, SelectedProposalOutcome = ProposalResponseType.Rejected })).Items.Single().RejectedReason);
    }

    [Fact]
    public async Task Customer_sees_the_responses_and_approves_the_reduced_payment()
    {
        var plan = await LodgePlan();
        var creditor = Get<ICreditorClient>();
        // Still signed in as admin, the creditor client returns all three proposals.
        var proposals = (await creditor.GetProposals(new ProposalTableState { PageSize = 8 })).Items;   // as an admin: all three
        // Zip pairs the proposals in order with Accepted, Rejected, Accepted.
        foreach (var (proposal, response) in proposals.Zip([ProposalResponseType.Accepted, ProposalResponseType.Rejected, ProposalResponseType.Accepted]))
        {
            proposal.Response = response;
            proposal.RejectedReason = "No";
            await creditor.UpdateProposalStatus(proposal);
        }
        // With every proposal answered and one rejected, the plan moves to
        // ZALVOROVotingBalanceRemaining.
        Assert.Equal(StatusLstId.ZALVOROVotingBalanceRemaining, (await Get<IAdminClient>().GetPlans(new ProposalPackageTableState { PageSize = 25 }))!.Items.Single().Status);

        // The customer is assumed by the plan's IdentityId, so the summary page shows that
        // customer's plan.
        await Run(() => Get<UserManager>().AdminAssumeUser(new ReviveContactDto { Id = new IdDto { IdentityId = plan.IdentityId } }));
        var app = Open("/summary");
        app.WaitForAssertion(() => Assert.Contains("Approve Reduced", app.Markup), Wait);
        // 209.78 matches the two accepted offers (176.04 + 29.34 = 205.38) plus 2.20 for each of
        // those two debts.
        Assert.Contains("reduced from <strong>$300</strong> to <strong>$209.78</strong>", app.Markup);
        Assert.DoesNotContain("missed", app.Markup);   // the plan starts next month

        app.FindAll("button").Single(b => b.TextContent.Contains("Approve Reduced")).Click();
        // The approve button disappearing shows the approval was taken.
        app.WaitForAssertion(() => Assert.DoesNotContain("Approve Reduced", app.Markup), Wait);
        // The outcome is read from UserManager's store: the plan status and a set
        // FinalPaymentApproved.
        Assert.Equal(StatusLstId.ZALVOROCustomerApproved6331, Get<UserManager>().Store.Plan.Status);
        Assert.NotNull(Get<UserManager>().Store.Plan.FinalPaymentApproved);
    }
}
