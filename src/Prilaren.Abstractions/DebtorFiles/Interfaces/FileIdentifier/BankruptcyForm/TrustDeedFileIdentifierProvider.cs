using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using System.Collections.Generic;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.BankruptcyForm
{
    /// <summary>
    /// Provides file identifiers for trust deeds based on bankruptcy form and application data.
    /// </summary>
    /// <remarks>This provider yields a trust deed file identifier when the bankruptcy form indicates the
    /// applicant is a trust. It does not return any identifiers for non-trust cases.</remarks>
    public class TrustDeedFileIdentifierProvider : IBankruptcyFormFileIdentifierProvider
    {
        /// <summary>
        /// Gets the file identifiers for the specified bankruptcy form and application data.
        /// </summary>
        /// <param name="bankruptcyForm">The bankruptcy form containing information about the applicant and their trust status.</param>
        /// <param name="formData">The application form data associated with the bankruptcy form.</param>
        /// <returns>An enumerable collection of key-value pairs, where each key-value pair represents a file identifier and its
        /// corresponding category. The collection is empty if the applicant is not a trust.</returns>
        public IEnumerable<KeyValuePair<FileTypeCategory, string?>> GetFileIdentifiers(Web.BankruptcyFormModel bankruptcyForm, AppFormDataModel formData)
        {
            // An unanswered question (null) becomes false, so a trust deed is requested only when
            // the form is explicitly marked as a trust.
            if (bankruptcyForm.IsTrust.GetValueOrDefault())
            {
                // The value is null: one trust deed covers the form, with no per-record
                // identifier.
                yield return new(FileTypeCategory.TrustDeed, null);
            }
        }
    }
}
