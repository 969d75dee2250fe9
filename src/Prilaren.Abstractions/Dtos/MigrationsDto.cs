// PropertyGenerator: ProtoContract

namespace Prilaren.Abstractions.Dtos
{
    /// <summary>
    /// Both lists start empty rather than null.
    /// </summary>
    [ProtoContract]
    public class MigrationsDto
    {
        [ProtoMember(1)]
        public List<string> Applied { get; init; } = new();

        [ProtoMember(2)]
        public List<string> Pending { get; init; } = new();
    }
}
