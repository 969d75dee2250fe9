/*
 * Yields category and identifier pairs naming files a bankruptcy customer must supply; a null
 * identifier asks for the category with no narrower file name.
 */
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.BankruptcyForm;

public class PriorIncomeFileIdentifierProvider : IBankruptcyFormFileIdentifierProvider
{
    public IEnumerable<KeyValuePair<FileTypeCategory, string>> GetFileIdentifiers(BankruptcyFormModel bankruptcyForm, AppFormDataModel formData)
    {
        yield return new KeyValuePair<FileTypeCategory, string>(FileTypeCategory.PriorIncome, null);
    }
}

public class CourtDocumentsFileIdentifierProvider : IBankruptcyFormFileIdentifierProvider
{
    public IEnumerable<KeyValuePair<FileTypeCategory, string>> GetFileIdentifiers(BankruptcyFormModel bankruptcyForm, AppFormDataModel formData)
    {
        // A null answer counts as false, so the sequence is empty unless legal actions were
        // explicitly answered yes.
        if (bankruptcyForm.IsLegalActions ?? false)
        {
            yield return new KeyValuePair<FileTypeCategory, string>(FileTypeCategory.CourtDocuments, null);   
        }
    }
}
