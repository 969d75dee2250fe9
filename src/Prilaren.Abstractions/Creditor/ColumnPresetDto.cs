using ProtoBuf;
using System.Collections.Generic;

namespace Prilaren.Abstractions.Creditor
{
    /// <summary>
    /// Represents a named configuration for columns, allowing users to save and reuse custom column layouts.
    /// </summary>
    [ProtoContract]
    public class ColumnPresetDto
    {
        /// <summary>
        /// Gets or sets the user-defined name for the column preset.
        /// </summary>
        [ProtoMember(1)]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the collection of data fields, and their order, included in this preset.
        /// </summary>
        [ProtoMember(2)]
        public List<CreditorField> Fields { get; set; } = [];

        /// <summary>
        /// Returns a string representation of the current object, typically the object's name.
        /// </summary>
        /// <remarks>This method overrides the default <see cref="object.ToString"/> implementation to
        /// provide a more meaningful representation of the object, such as its name.</remarks>
        /// <returns>A string that represents the current object. By default, this is the value of the <see cref="Name"/>
        /// property.</returns>
        public override string ToString()
        {
            // Returns Name, so UI lists that render items through ToString show the preset name.
            // An unnamed preset shows as an empty string, because Name defaults to empty.
            return Name;
        }
    }
}
