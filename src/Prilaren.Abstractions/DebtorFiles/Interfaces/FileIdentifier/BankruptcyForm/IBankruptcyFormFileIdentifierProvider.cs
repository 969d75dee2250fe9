/*
 * Contract yielding file-category and string pairs from a bankruptcy form together with its
 * application form data.
 */
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.BankruptcyForm;

public interface IBankruptcyFormFileIdentifierProvider
{
	IEnumerable<KeyValuePair<FileTypeCategory, string>> GetFileIdentifiers(BankruptcyFormModel bankruptcyForm, AppFormDataModel formData);
}
