using Prilaren.Abstractions.Forms;
using System.Collections.Generic;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.ApplicationForm
{
    /// <summary>
    /// Provides file identifiers for BAS forms based on the specified application form data.
    /// </summary>
    public class BASStatementsFileIdentifierProvider : IAppFormFileIdentifierProvider
    {
        /// <summary>
        /// Gets the file identifiers for BAS forms based on the specified form data.
        /// </summary>
        /// <remarks>This method yields a file identifier for BAS forms if the employment status is
        /// <see cref="EmploymentStatus.SelfEmployed"/>. If the employment status is not <see
        /// cref="EmploymentStatus.SelfEmployed"/>, no file identifiers are returned.</remarks>
        /// <param name="formData">The form data containing employment status and other relevant information.</param>
        /// <returns>An enumerable collection of key-value pairs, where each key-value pair represents a file type category  and
        /// its associated identifier. Returns a file identifier for BAS forms if the employment status is  <see
        /// cref="EmploymentStatus.SelfEmployed"/>; otherwise, the collection is empty.</returns>
        public IEnumerable<KeyValuePair<FileTypeCategory, string?>> GetFileIdentifiers(AppFormDataModel formData)
        {
            // Only self-employed status requires BAS forms. Employees are covered by payslips, and
            // every other status yields nothing.
            if (formData.EmploymentStatus == EmploymentStatus.SelfEmployed)
            {
                // The value is null because the BAS request is not tied to a particular record.
                yield return new(FileTypeCategory.BASStatements, null);
            }
        }
    }
}
