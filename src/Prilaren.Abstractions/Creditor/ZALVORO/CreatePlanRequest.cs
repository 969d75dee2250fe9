/*
 * Request to create a plan: the debtor plus one proposal request per creditor account, both
 * defaulting to empty.
 */
using Prilaren.Abstractions.Dtos;
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor.ZALVORO;

[ProtoContract]
public class CreatePlanRequest
{
    [ProtoMember(1)]
    public ReviveDebtorDto Debtor { get; init; } = new();

    [ProtoMember(2)]
    public List<CreateProposalRequest> Proposals { get; init; } = [];
}
