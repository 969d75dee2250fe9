using ProtoBuf;

namespace Prilaren.Abstractions.Creditor
{
    /// <summary>
    /// Represents a collection of creditors, providing access to their names.
    /// </summary>
    [ProtoContract]
    public class CreditorCollectionDto
    {
        /// <summary>
        /// Gets the collection of creditor names.
        /// </summary>
        [ProtoMember(1)]
        public string[] Creditors { get; set; } = [];
    }

}
