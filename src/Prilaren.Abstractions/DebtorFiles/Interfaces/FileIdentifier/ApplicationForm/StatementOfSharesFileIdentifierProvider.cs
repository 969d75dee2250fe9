using Prilaren.Abstractions.Forms;
using System.Collections.Generic;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.ApplicationForm
{
    /// <summary>
    /// Yields one entry per owned shares asset. Assets of any other type are skipped, and no shares
    /// assets means no entries.
    /// </summary>
    public class StatementOfSharesFileIdentifierProvider : IAppFormFileIdentifierProvider
    {
        /// <summary>
        /// Gets the file identifiers for the specified form data.
        /// </summary>
        /// <remarks>This method inspects the owned assets in the provided form data. Only assets of type
        /// <see cref="Forms.AssetType.Shares"/> yield a <see cref="FileTypeCategory.StatementOfShares"/> identifier, holding the
        /// asset's identifier.</remarks>
        /// <param name="formData">The form data model containing the information needed to determine the file identifiers.</param>
        /// <returns>An enumerable collection of key-value pairs, where each key represents a <see cref="FileTypeCategory"/> and
        /// the value is the associated file identifier.</returns>
        public IEnumerable<KeyValuePair<FileTypeCategory, string?>> GetFileIdentifiers(AppFormDataModel formData)
        {
            // This loop visits the assets owned only. Assets in other lists of the form data never
            // yield a shares request.
            foreach (var asset in formData.AssetsOwned)
            {
                // Only the shares asset type qualifies; every other asset type is skipped.
                if (asset.AssetType == Forms.AssetType.Shares)
                {
                    // The key is the asset Id as text, so each shares holding gets its own
                    // statement slot.
                    yield return new(FileTypeCategory.StatementOfShares, asset.Id.ToString());
                }
            }
        }
    }
}
