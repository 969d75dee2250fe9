using Prilaren.Abstractions.Forms;
using System.Collections.Generic;
using System.Linq;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.ApplicationForm
{
    /// <summary>
    /// Provides file identifiers for Centrelink statements based on the specified application form data.
    /// </summary>
    public class CentrelinkStatementsFileIdentifierProvider : IAppFormFileIdentifierProvider
    {
        /// <summary>
        /// Gets the file identifiers for Centrelink statements based on the specified form data.
        /// </summary>
        /// <remarks>This method checks for income entries of type  <see cref="IncomeDetailType.NonTaxableCentrelink"/>
        /// with an amount greater than zero.  It yields a corresponding file identifier for Centrelink statements when
        /// such entries are found.</remarks>
        /// <param name="formData">The form data containing income information, including details about Centrelink income.</param>
        /// <returns>An enumerable collection of key-value pairs, where each key represents a <see cref="FileTypeCategory"/> and
        /// the value represents a file identifier.  The collection will include an identifier for Centrelink statements
        /// if applicable.</returns>
        public IEnumerable<KeyValuePair<FileTypeCategory, string?>> GetFileIdentifiers(AppFormDataModel formData)
        {
            // The request needs at least one Centrelink entry above zero. Zero or negative amounts
            // don't count, and several matching entries still yield only one request.
            if (formData.Incomes.Any(x => x.IncomeDetailType == IncomeDetailType.NonTaxableCentrelink && x.Amount > 0))
            {
                // The value is null: one statement request is made however many entries match.
                yield return new(FileTypeCategory.CentrelinkStatements, null);
            }
        }
    }
}
