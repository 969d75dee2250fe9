/*
 * Contract turning application form data into file-category and string pairs, which may repeat a
 * category.
 */
using Prilaren.Abstractions.Forms;
namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.ApplicationForm;

public interface IAppFormFileIdentifierProvider
{
    IEnumerable<KeyValuePair<FileTypeCategory, string>> GetFileIdentifiers(AppFormDataModel formData);
}
