using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using System.Collections.Generic;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.BankruptcyForm
{
    /// <summary>
    /// Provides file identifiers for receipts related to gifted assets based on bankruptcy form data.
    /// </summary>
    public class AssetSoldReceiptFileIdentifierProvider : IBankruptcyFormFileIdentifierProvider
    {
        /// <summary>
        /// Gets the file identifiers for the specified bankruptcy form and form data.
        /// </summary>
        /// <remarks>This method checks whether the bankruptcy form indicates that assets have been
        /// gifted. If so, it yields the corresponding file identifier. No identifiers are returned if assets have not
        /// been gifted.</remarks>
        /// <param name="bankruptcyForm">The bankruptcy form containing information about gifted assets and other relevant details.</param>
        /// <param name="formData">The complete application form data, including all variables associated with the bankruptcy form.</param>
        /// <returns>An enumerable collection of key-value pairs, where each key-value pair associates a file type category with
        /// its corresponding identifier. Returns an empty collection if the bankruptcy form does not indicate any
        /// gifted assets.</returns>
        public IEnumerable<KeyValuePair<FileTypeCategory, string?>> GetFileIdentifiers(Web.BankruptcyFormModel bankruptcyForm, AppFormDataModel formData)
        {
            // The comparison with true treats null (not answered) and false alike, so the receipt
            // is required only on an explicit yes. This has the same effect as GetValueOrDefault
            // in the sibling providers.
            if (bankruptcyForm.HasGiftedAssets == true)
            {
                // The value is null: one receipt category is requested for the whole form,
                // whatever the number of gifted assets.
                yield return new(FileTypeCategory.AssetSoldReceipt, null);
            }
        }
    }
}
