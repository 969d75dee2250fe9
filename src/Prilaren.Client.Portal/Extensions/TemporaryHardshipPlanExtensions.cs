/*
 * Converts between a hardship plan and its per-creditor proposals: plan-wide fields are copied
 * from a PlanDto onto each expanded proposal, and ToPlanDto rebuilds a plan from one expanded
 * proposal.
 */
using Prilaren.Abstractions.Creditor.ZALVORO;

namespace Prilaren.Client.Portal.Extensions;

public static class TemporaryHardshipPlanExtensions
{
    /// <summary>
    /// Only identity, contact and date members are assigned. Term is not, even though
    /// ToProposalExpanded copies it onto proposals.
    /// </summary>
    public static PlanDto ToPlanDto(this ProposalExpandedDto expandedProposal)
    {
        return new PlanDto
        {
            PlanId = expandedProposal.PlanId,
            FirstName = expandedProposal.FirstName,
            LastName = expandedProposal.LastName,
            Email = expandedProposal.Email,
            Created = expandedProposal.DateCreated,
            ResponseDeadline = expandedProposal.ResponseDeadline,
            CommencementDate = expandedProposal.CommencementDate
        };
    }
    
    /// <summary>
    /// Builds a new list with one expanded proposal per input, in input order, all carrying the
    /// same plan values.
    /// </summary>
    public static List<ProposalExpandedDto> ToProposalExpandedList(this List<ProposalDto> proposals, PlanDto plan) =>
        proposals.Select(x => x.ToProposalExpanded(plan)).ToList();
    public static ProposalExpandedDto ToProposalExpanded(this ProposalDto proposal, PlanDto plan)
    {
        return new ProposalExpandedDto(proposal)
        {
            PlanId = plan.PlanId,
            FirstName = plan.FirstName,
            LastName = plan.LastName,
            DateCreated = plan.Created,
            ResponseDeadline = plan.ResponseDeadline,
            CommencementDate = plan.CommencementDate,
            Term = plan.Term,
            Email = plan.Email
        };
    }
}
