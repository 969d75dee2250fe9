// Stand-in for the portal's backend server, which is not part of this project: the temporary
// hardship plans (ZALVORO). A debtor's plan and its proposals (one per creditor account) live on
// their dashboard (Plan, Proposals), where the customer's summary reads them; each plan's files
// are kept here. A proposal goes to the Prilaren creditor contact (the "Partners" section of the
// seed file) that the debtor's form names for the debt.

using Grpc.Core;
using Prilaren.Abstractions;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.Extensions.ZALVORO;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;

namespace Prilaren.Backend;

public sealed class PlanState(BackendState state, PartnerState partners)
{
    /// <summary>Each plan's documents, by PlanId; their contents are served at /files/{id}.</summary>
    public Dictionary<Guid, List<DisplayFileDto>> Files { get; } = new();

    /// <summary>The debtors with a plan. Call under the state's lock.</summary>
    public List<BackendUser> Holders() => state.Users.Where(u => u.IsDebtor && u.Dashboard?.Plan is not null).ToList();

    /// <summary>The debtor whose plan this is. Call under the state's lock.</summary>
    public BackendUser HolderOf(Guid planId) =>
        Holders().FirstOrDefault(u => u.Dashboard!.Plan.PlanId == planId)
        ?? throw Rpc.Fail(StatusCode.NotFound, "This hardship plan could not be found.");

    /// <summary>The Prilaren creditor contact the debtor's form names for the account, if any.</summary>
    public CreditorContactDto? ContactOf(BackendUser debtor, string? accountNumber)
    {
        var debt = debtor.Dashboard?.FormData?.UnsecuredDebts.FirstOrDefault(d => d.AccountNumber == accountNumber);
        return partners.Contacts.FirstOrDefault(c => c.CntId == debt?.CreditorCntId);
    }

    /// <summary>The partner department answering for the contact, if any.</summary>
    public Guid DepartmentOf(CreditorContactDto? contact) => partners.Entities
        .SelectMany(e => e.Departments)
        .FirstOrDefault(d => d.PrilarenContacts.Any(c => c.CntId == contact?.CntId))?.DepartmentId ?? Guid.Empty;

    /// <summary>A new plan from the debtor's name and the proposals' offers, pending the creditors' votes.</summary>
    public PlanDto NewPlan(BackendUser debtor, List<ProposalDto> proposals)
    {
        var (first, last) = debtor.Names;
        var payment = Payment(proposals);
        return new PlanDto
        {
            PlanId = Guid.NewGuid(),
            FirstName = first,
            LastName = last,
            Email = debtor.Email,
            IdentityId = debtor.Id,
            Created = DateTime.Now,
            ResponseDeadline = DateTime.Today.AddDays(14),
            CommencementDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1),
            Term = 3,
            Frequency = Frequency.M,
            Status = StatusLstId.ZALVOROCreditorsVoting631,
            OriginalPayment = payment,
            FinalPayment = payment
        };
    }

    /// <summary>What the customer pays each month for these proposals: their offers and the processing fee on each.</summary>
    public decimal Payment(IEnumerable<ProposalDto> proposals) =>
        proposals.Sum(p => p.OfferAmount + TemporaryHardshipPlanCalcExtensions.GetProcessingFee(state.Features.ZALVORORelease2Payments));

    /// <summary>
    /// Once every creditor has answered: all rejected ends the plan; otherwise the customer is
    /// asked to approve the payment on the accepted debts (reduced where some rejected).
    /// </summary>
    public void Tally(PlanDto plan, List<ProposalDto> proposals)
    {
        if (proposals.Any(p => p.Response == ProposalResponseType.None))
        {
            return;
        }
        var accepted = proposals.Where(p => p.Response == ProposalResponseType.Accepted).ToList();
        plan.FinalPayment = Payment(accepted);
        plan.Status = accepted.Count == 0 ? StatusLstId.ZALVOROCreditorsRejected6322
            : accepted.Count < proposals.Count ? StatusLstId.ZALVOROVotingBalanceRemaining
            : StatusLstId.ZALVOROAwaitingApproval633;
    }

    /// <summary>The proposal with its plan's details, as the creditor and admin screens show it.</summary>
    public static ProposalExpandedDto Expand(PlanDto plan, ProposalDto proposal) => new(proposal)
    {
        PlanId = plan.PlanId,
        FirstName = plan.FirstName,
        LastName = plan.LastName,
        Email = plan.Email,
        DateCreated = plan.Created,
        ResponseDeadline = plan.ResponseDeadline,
        CommencementDate = plan.CommencementDate,
        Term = plan.Term
    };
}
