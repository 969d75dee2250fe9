/*
 * Contract yielding file-category and string pairs with no input, so its results rest on the
 * implementation alone.
 */
using Prilaren.Abstractions.Forms;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.ZALVORO;

public interface ITemporaryHardshipPlanFileIdentifierProvider
{
    IEnumerable<KeyValuePair<FileTypeCategory, string>> GetFileIdentifiers();
}
