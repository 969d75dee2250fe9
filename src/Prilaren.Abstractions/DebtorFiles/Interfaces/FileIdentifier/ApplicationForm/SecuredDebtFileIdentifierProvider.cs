using Prilaren.Abstractions.Forms;
using System.Collections.Generic;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.ApplicationForm
{
    /// <summary>
    /// Provides file identifiers for secured debt documents.
    /// </summary>
    public class SecuredDebtFileIdentifierProvider : IAppFormFileIdentifierProvider
    {
        /// <summary>
        /// Gets the file identifiers for the specified form data.
        /// </summary>
        /// <param name="formData">The form data model containing secured debt information.</param>
        /// <returns>An enumerable collection of key-value pairs, where each key represents the file type category and the value
        /// represents the file identifier associated with the secured debt. Returns an empty collection if no secured
        /// debts are found.</returns>
        public IEnumerable<KeyValuePair<FileTypeCategory, string?>> GetFileIdentifiers(AppFormDataModel formData)
        {
            foreach (var securedDebt in formData.SecuredDebts)
            {
                // Each secured debt gets its own entry keyed by its Id as text, so an empty list
                // yields nothing. Duplicate Ids would produce duplicate entries.
                yield return new(FileTypeCategory.SecuredDebt, securedDebt.Id.ToString());
            }
        }
    }
}
