using Prilaren.Abstractions.Forms;
using System.Collections.Generic;
using System.Linq;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.ApplicationForm
{
    /// <summary>
    /// Provides file identifiers for child support statements based on the specified application form data.
    /// </summary>
    public class ChildSupportStatementsFileIdentifierProvider : IAppFormFileIdentifierProvider
    {
        /// <summary>
        /// Gets the file identifiers for child support statements based on the specified form data.
        /// </summary>
        /// <remarks>This method checks for income entries of type  <see
        /// cref="IncomeDetailType.ChildOrSpouseMaintenance"/> with a positive amount in the provided form data.  If such
        /// entries are found, it yields a corresponding file identifier for child support statements.</remarks>
        /// <param name="formData">The form data containing income information, including details about child or spouse maintenance.</param>
        /// <returns>An enumerable collection of key-value pairs, where each key represents a <see cref="FileTypeCategory"/>  and
        /// the value represents the file identifier. The collection will include an entry  for child support
        /// statements if applicable.</returns>
        public IEnumerable<KeyValuePair<FileTypeCategory, string?>> GetFileIdentifiers(AppFormDataModel formData)
        {
            // Any positive maintenance entry triggers the request, not just the first one. At most
            // one entry is yielded however many entries match.
            if (formData.Incomes.Any(x => x.IncomeDetailType == IncomeDetailType.ChildOrSpouseMaintenance && x.Amount > 0))
            {
                // The value is null because one statement category covers all matching incomes.
                yield return new(FileTypeCategory.ChildSupportStatements, null);
            }
        }
    }
}
