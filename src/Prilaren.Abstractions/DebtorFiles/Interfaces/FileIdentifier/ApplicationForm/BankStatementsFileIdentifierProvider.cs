using Prilaren.Abstractions.Forms;
using System.Collections.Generic;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.ApplicationForm
{
    /// <summary>
    /// Provides file identifiers for  bank statements.
    /// </summary>
    public class BankStatementsFileIdentifierProvider : IAppFormFileIdentifierProvider
    {
        /// <summary>
        /// Gets the file identifiers for the specified form data.
        /// </summary>
        /// <param name="formData">The form data containing information about the bank statements.</param>
        /// <returns>An enumerable collection of key-value pairs, where the key represents the file type category and the value represents
        /// the file identifier. Returns a single key-value pair for bank statements.</returns>
        public IEnumerable<KeyValuePair<FileTypeCategory, string?>> GetFileIdentifiers(AppFormDataModel formData)
        {
            // This provider yields one entry unconditionally, so bank statements are required on
            // every form.
            yield return new(FileTypeCategory.BankStatements, null);
        }
    }
}
