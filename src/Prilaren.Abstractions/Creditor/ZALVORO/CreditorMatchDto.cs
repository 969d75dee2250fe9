/*
 * Creditor names, plus a map from name to department id.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor.ZALVORO;

[ProtoContract]
public class CreditorMatchDto
{
    [ProtoMember(1)]
    public List<string> CreditorNames { get; init; } = [];

    /// <summary>
    /// Built with the default comparer, so key lookups are case-sensitive.
    /// </summary>
    [ProtoMember(2)]
    public Dictionary<string, Guid> CreditorDepartmentIds { get; init; } = [];
}
