using Prilaren.Abstractions.Forms;
using System.Collections.Generic;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.ApplicationForm
{
    /// <summary>
    /// Provides file identifiers for LoA (Letter Of Authority) PDF documents.
    /// </summary>
    public class LoaPdfFileIdentifierProvider : IAppFormFileIdentifierProvider
    {
        /// <summary>
        /// Gets the file identifiers for the specified form data.
        /// </summary>
        /// <remarks>This method is useful for retrieving metadata or identifiers for files associated
        /// with a specific form.  It returns a key-value pair for each file identifier, where the key represents the
        /// category of the file and the  value is the specific identifier, if applicable.</remarks>
        /// <param name="formData">An <see cref="AppFormDataModel"/> object containing the form data used to determine the file identifiers.</param>
        /// <returns>An enumerable collection of key-value pairs, where each key is a <see cref="FileTypeCategory"/> representing  the
        /// type of file, and the value is an optional string identifier for the file, or <see langword="null"/> if no
        /// identifier is available.</returns>
        public IEnumerable<KeyValuePair<FileTypeCategory, string?>> GetFileIdentifiers(AppFormDataModel formData)
        {
            // This provider always yields one LoA entry regardless of the form data. It yields the
            // same category and null value as LoaFileIdentifierProvider.
            yield return new(FileTypeCategory.Loa, null);
        }
    }
}
