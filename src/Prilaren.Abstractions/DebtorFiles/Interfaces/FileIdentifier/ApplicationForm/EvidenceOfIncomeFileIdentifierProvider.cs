using Prilaren.Abstractions.Forms;
using System.Collections.Generic;
using System.Linq;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.ApplicationForm
{
    /// <summary>
    /// Provides file identifiers for evidence of other taxable income based on the specified application form data.
    /// </summary>
    public class EvidenceOfIncomeFileIdentifierProvider : IAppFormFileIdentifierProvider
    {
        /// <summary>
        /// Gets the file identifiers for evidence of income based on the specified form data.
        /// </summary>
        /// <remarks>This method inspects the provided form data to determine if there are any income
        /// entries  of type <see cref="IncomeDetailType.OtherTaxable"/> with a positive amount. If such entries  are
        /// found, it yields a corresponding file identifier for evidence of income.</remarks>
        /// <param name="formData">The form data containing income information, including details about income types and amounts.</param>
        /// <returns>An enumerable collection of key-value pairs, where each key represents a <see cref="FileTypeCategory"/> and
        /// the value represents the file identifier. The collection will include an identifier for evidence of income
        /// if applicable.</returns>
        public IEnumerable<KeyValuePair<FileTypeCategory, string?>> GetFileIdentifiers(AppFormDataModel formData)
        {
            // Only other-taxable incomes above zero count. Several of them still produce a single
            // evidence request.
            if (formData.Incomes.Any(x => x.IncomeDetailType == IncomeDetailType.OtherTaxable && x.Amount > 0))
            {
                // The value is null: evidence is requested once for the form, not per income
                // entry.
                yield return new(FileTypeCategory.EvidenceOfIncome, null);
            }
        }
    }
}
