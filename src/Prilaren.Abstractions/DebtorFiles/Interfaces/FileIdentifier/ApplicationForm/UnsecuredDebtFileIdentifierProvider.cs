using System.Collections.Generic;
using Prilaren.Abstractions.Forms;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.ApplicationForm
{
    /// <summary>
    /// Provides file identifiers for unsecured debts based on the specified application form data.
    /// </summary>
    public class UnsecuredDebtFileIdentifierProvider : IAppFormFileIdentifierProvider
    {
        /// <summary>
        /// Gets the file identifiers for unsecured debts from the specified form data.
        /// </summary>
        /// <param name="formData">The form data model containing unsecured debt information.</param>
        /// <returns>An enumerable collection of key-value pairs, where each key represents the file type category  and the value
        /// represents the file identifier for an unsecured debt.</returns>
        public IEnumerable<KeyValuePair<FileTypeCategory, string?>> GetFileIdentifiers(AppFormDataModel formData)
        {
            foreach (var unsecuredDebt in formData.UnsecuredDebts)
            {
                // Each unsecured debt gets one entry keyed by its Id as text. No debts means no
                // entries, and duplicate Ids give duplicate entries.
                yield return new(FileTypeCategory.UnsecuredDebt, unsecuredDebt.Id.ToString());
            }
        }
    }
}
