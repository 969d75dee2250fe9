/*
 * A toggle with child toggles. The children are base ToggleOptions, so nesting stops at one level.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor.ZALVORO;

[ProtoContract]
public class ToggleOptionsExpanded : ToggleOptions
{
    [ProtoMember(1)]
    public List<ToggleOptions> ChildToggleOptions { get; set; } = [];
}
