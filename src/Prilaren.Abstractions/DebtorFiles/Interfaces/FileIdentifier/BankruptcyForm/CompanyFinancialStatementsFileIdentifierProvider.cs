using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using System.Collections.Generic;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.BankruptcyForm
{
    /// <summary>
    /// Provides file identifiers for company financial statements based on bankruptcy form data.
    /// </summary>
    public class CompanyFinancialStatementsFileIdentifierProvider : IBankruptcyFormFileIdentifierProvider
    {
        /// <summary>
        /// Gets the file identifiers for the specified bankruptcy form and application data.
        /// </summary>
        /// <param name="bankruptcyForm">The bankruptcy form containing information about the applicant and their association with a company.</param>
        /// <param name="formData">The complete application form data associated with the bankruptcy form.</param>
        /// <returns>An enumerable collection of key-value pairs, where each key-value pair represents a file type category and its
        /// corresponding file identifier. The collection is empty if the applicant is not associated with a company.</returns>
        public IEnumerable<KeyValuePair<FileTypeCategory, string?>> GetFileIdentifiers(Web.BankruptcyFormModel bankruptcyForm, AppFormDataModel formData)
        {
            // An unanswered question (null) becomes false, so company financial statements are
            // requested only when the form is explicitly marked as a company.
            if (bankruptcyForm.IsCompany.GetValueOrDefault())
            {
                // The value is null because a single statement request is not tied to a specific
                // record.
                yield return new(FileTypeCategory.CompanyFinancialStatements, null);
            }
        }
    }
}
