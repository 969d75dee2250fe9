// PropertyGenerator: ProtoContract

namespace Prilaren.Abstractions.Dtos
{
    /// <summary>
    /// Carries two separate debtor lists, each starting empty rather than null.
    /// </summary>
    [ProtoContract]
    public class EngagementLists
    {
        [ProtoMember(1)]
        public List<ReviveDebtorDto> DAs { get; init; } = new();

        [ProtoMember(2)]
        public List<ReviveDebtorDto> IAs { get; init; } = new();
    }
}
