using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using System.Collections.Generic;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.BankruptcyForm
{
    /// <summary>
    /// Provides file identifiers for Domestic Violence Order (DVO) papers based on bankruptcy form data.
    /// </summary>
    public class DVOPapersFileIdentifierProvider : IBankruptcyFormFileIdentifierProvider
    {
        /// <summary>
        /// Gets the file identifiers for the specified bankruptcy form.
        /// </summary>
        /// <remarks>Use this method to retrieve the DVO papers file identifier if the bankruptcy form
        /// indicates that domestic violence is involved. If no identifier is applicable, the returned collection will
        /// be empty.</remarks>
        /// <param name="bankruptcyForm">The bankruptcy form containing information about the applicant and their circumstances.</param>
        /// <param name="formData">The complete application form data associated with the bankruptcy form.</param>
        /// <returns>An enumerable collection of key-value pairs, where each key-value pair represents a file type category and
        /// its corresponding identifier. Returns an empty collection if the bankruptcy form does not indicate
        /// domestic violence.</returns>
        public IEnumerable<KeyValuePair<FileTypeCategory, string?>> GetFileIdentifiers(Web.BankruptcyFormModel bankruptcyForm, AppFormDataModel formData)
        {
            // An unanswered question (null) becomes false, so DVO papers are requested only when
            // domestic violence is explicitly marked yes.
            if (bankruptcyForm.IsDomesticViolence.GetValueOrDefault())
            {
                // The value is null because the papers are requested once for the form, not once
                // per record.
                yield return new(FileTypeCategory.DVOPapers, null);
            }
        }
    }
}
