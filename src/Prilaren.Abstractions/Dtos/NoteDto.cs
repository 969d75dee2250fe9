// PropertyGenerator: ProtoContract

namespace Prilaren.Abstractions.Dtos
{
    /// <summary>
    /// By and Note have no initializers, so they are null unless set.
    /// </summary>
    [ProtoContract]
    public class NoteDto
    {
        [ProtoMember(1)]
        public string By { get; init; }

        [ProtoMember(2)]
        public string Note { get; init; }

        [ProtoMember(3)]
        public DateTime When { get; init; }
    }

    /// <summary>
    /// Pairs the new note's text with an IdDto for the user adding it.
    /// </summary>
    [ProtoContract]
    public class AddNoteDto
    {
        [ProtoMember(1)]
        public string NewNote { get; init; }

        [ProtoMember(2)]
        public IdDto PrilarenUser { get; init; }
    }
}
