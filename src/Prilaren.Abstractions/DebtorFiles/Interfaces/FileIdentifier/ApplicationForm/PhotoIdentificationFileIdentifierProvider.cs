using Prilaren.Abstractions.Forms;
using System.Collections.Generic;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.ApplicationForm
{
    /// <summary>
    /// Yields exactly one entry on either branch, so a photo or document identification file is
    /// always required.
    /// </summary>
    public class PhotoIdentificationFileIdentifierProvider : IAppFormFileIdentifierProvider
    {
        /// <summary>
        /// Gets the file identifiers for the specified form data.
        /// </summary>
        /// <remarks>This method determines the file identifiers based on the form data properties.  For
        /// example, if the form is RapidID verified, it returns an identifier  corresponding to the RapidID
        /// verification type. Otherwise, it returns an identifier for photo  identification.</remarks>
        /// <param name="formData">The form data containing information about the document identification process.</param>
        /// <returns>An enumerable collection of key-value pairs, where each key-value pair represents a file type category and its
        /// associated identifier. Returns a single key-value pair.</returns>
        public IEnumerable<KeyValuePair<FileTypeCategory, string?>> GetFileIdentifiers(AppFormDataModel formData)
        {
            // A RapidID-verified form asks for the document matching the verification type,
            // instead of a general photo ID.
            if (formData.IsRapidIdVerified)
            {
                // The identifier is the verification type's numeric value as text. Renumbering
                // that enum would change identifiers for files already stored.
                yield return new(FileTypeCategory.PhotoIdentification, ((byte)formData.IdVerificationType).ToString());
            }
            else
            {
                yield return new(FileTypeCategory.PhotoIdentification, null);
            }
        }
    }
}
