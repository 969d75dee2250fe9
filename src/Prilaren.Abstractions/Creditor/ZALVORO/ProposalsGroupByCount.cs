/*
 * A count paired with one proposal response type.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor.ZALVORO;

[ProtoContract]
public class ProposalsGroupByCount
{
    [ProtoMember(1)]
    public ProposalResponseType Key { get; init; }

    [ProtoMember(2)]
    public int Count { get; init; }
}
