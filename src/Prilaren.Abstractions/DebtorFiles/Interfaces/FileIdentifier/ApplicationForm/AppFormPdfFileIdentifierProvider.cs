using Prilaren.Abstractions.Forms;
using System.Collections.Generic;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.ApplicationForm
{
    /// <summary>
    /// Provides file identifiers for application form PDF files.
    /// </summary>
    public class AppFormPdfFileIdentifierProvider : IAppFormFileIdentifierProvider
    {
        /// <summary>
        /// Gets the file identifiers for the application form PDF file.
        /// </summary>
        /// <param name="formData">The application form data containing the information for the form.</param>
        /// <returns>An enumerable collection holding a single key-value pair for the application form PDF file.</returns>
        public IEnumerable<KeyValuePair<FileTypeCategory, string?>> GetFileIdentifiers(AppFormDataModel formData)
        {
            // This provider always yields exactly one entry, whatever the form data holds, so the
            // PDF is always required for customers.
            yield return new(FileTypeCategory.AppFormPdf, null);
        }
    }
}
