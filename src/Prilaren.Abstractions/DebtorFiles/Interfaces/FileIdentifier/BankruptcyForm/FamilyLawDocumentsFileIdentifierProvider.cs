using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using System.Collections.Generic;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.BankruptcyForm
{
    /// <summary>
    /// Provides file identifiers for family law documents based on bankruptcy form data.
    /// </summary>
    public class FamilyLawDocumentsFileIdentifierProvider : IBankruptcyFormFileIdentifierProvider
    {
        /// <summary>
        /// Gets the file identifiers for family law documents related to the specified bankruptcy form and app form
        /// data.
        /// </summary>
        /// <param name="bankruptcyForm">The bankruptcy form containing information about the applicant and their legal proceedings.</param>
        /// <param name="formData">The app form data that provides supporting context for identifying related files.</param>
        /// <returns>An enumerable collection of key-value pairs, where each key-value pair represents a file category and its
        /// corresponding identifier for a family law document associated with the form. The collection is empty if
        /// the applicant has no family law proceedings.</returns>
        public IEnumerable<KeyValuePair<FileTypeCategory, string?>> GetFileIdentifiers(Web.BankruptcyFormModel bankruptcyForm, AppFormDataModel formData)
        {
            // An unanswered question (null) is read as false, so the family law documents are
            // requested only on an explicit yes.
            if (bankruptcyForm.IsFamilyLawProceedings.GetValueOrDefault())
            {
                // The value is null: one set of documents is requested for the form as a whole,
                // not one per record.
                yield return new(FileTypeCategory.FamilyLawDocuments, null);
            }
        }
    }
}
