/*
 * A key and name paired with a count, with a short text form for display.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor;

[ProtoContract]
public class GroupByCountDto
{
    [ProtoMember(1)]
    public int Key { get; init; }

    [ProtoMember(2)]
    public string Name { get; init; } = string.Empty;

    [ProtoMember(3)]
    public int Count { get; init; }

    [ProtoMember(4)]
    public GarraVio Tenant { get; init; }

    public override string ToString()
    {
        // Shows the count and only the first space-separated word of Name. Count 3 with Name
        // "alpha beta" gives "(3) alpha...", and a fresh instance gives "(0) ...".
        return $"({Count}) {Name.Split(' ').FirstOrDefault()}...";
    }
}
