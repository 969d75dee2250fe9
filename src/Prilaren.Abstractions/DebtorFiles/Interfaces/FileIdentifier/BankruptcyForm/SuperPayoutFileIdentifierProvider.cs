using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using System.Collections.Generic;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.BankruptcyForm
{
    /// <summary>
    /// Provides file identifiers for superannuation payout files associated with a bankruptcy form.
    /// </summary>
    public class SuperPayoutFileIdentifierProvider : IBankruptcyFormFileIdentifierProvider
    {
        /// <summary>
        /// Gets the file identifiers for the specified bankruptcy form and application data.
        /// </summary>
        /// <param name="bankruptcyForm">The bankruptcy form containing information about the applicant and their superannuation payout status.</param>
        /// <param name="formData">The application form data associated with the bankruptcy form.</param>
        /// <returns>An enumerable collection of key-value pairs, where each key-value pair represents a file identifier and its
        /// corresponding category. The collection is empty if there is no superannuation payout.</returns>
        public IEnumerable<KeyValuePair<FileTypeCategory, string?>> GetFileIdentifiers(Web.BankruptcyFormModel bankruptcyForm, AppFormDataModel formData)
        {
            // GetValueOrDefault turns an unanswered question (null) into false, so the payout file
            // is requested only on an explicit yes.
            if (bankruptcyForm.HasSuperPayout.GetValueOrDefault())
            {
                // The value is null because the payout evidence is not linked to any record in the
                // form data.
                yield return new(FileTypeCategory.SuperPayout, null);
            }
        }
    }
}
