// PropertyGenerator: ProtoContract


namespace Prilaren.Abstractions.Dtos
{
    /// <summary>
    /// Two independent flags. Nothing here makes IsCompleted depend on IsUpdated.
    /// </summary>
    [ProtoContract]
    public class EnvelopeCompletionCheck
    {
        [ProtoMember(1)]
        public bool IsUpdated { get; set; }

        [ProtoMember(2)]
        public bool IsCompleted { get; set; }
    }
}
