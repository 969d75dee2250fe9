using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using System.Collections.Generic;
using System.Linq;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.BankruptcyForm
{
    /// <summary>
    /// Provides file identifiers for child support statements based on bankruptcy form data.
    /// </summary>
    public class ChildSupportStatementsFileIdentifierProvider : IBankruptcyFormFileIdentifierProvider
    {
        /// <summary>
        /// Gets the file identifiers for child support statements based on the specified bankruptcy form and form
        /// data.
        /// </summary>
        /// <remarks>Child support statement file identifiers are only returned if the bankruptcy form
        /// indicates that the applicant is paying or receiving child support and the first income entry of the
        /// type 'ChildOrSpouseMaintenance', if any, does not have a positive amount. If the applicant is not involved
        /// in child support or such a positive income is present, the enumerable will be empty.</remarks>
        /// <param name="bankruptcyForm">The bankruptcy form containing information about the applicant's child support status and personal details.</param>
        /// <param name="formData">The complete application form data, including income information used to determine if child support applies and what
        /// identifiers to return.</param>
        /// <returns>
        /// An enumerable collection of key-value pairs, where each key-value pair represents a file type category
        /// and its corresponding identifier for child support statements. If no child support statement is required,
        /// the enumerable will be empty.
        /// </returns>
        public IEnumerable<KeyValuePair<FileTypeCategory, string?>> GetFileIdentifiers(Web.BankruptcyFormModel bankruptcyForm, AppFormDataModel formData)
        {
            // Only applicants who answered yes to paying or receiving child support go further. An
            // unanswered question (null) counts the same as no.
            if (bankruptcyForm.PayingChildSupport != true && bankruptcyForm.ReceivingChildSupport != true)
                yield break;

            // Only the first maintenance income entry is checked. Later entries of the same type
            // are ignored, even if one of them holds a positive amount.
            IncomeModel? income = formData.Incomes.FirstOrDefault(x => x.IncomeDetailType == IncomeDetailType.ChildOrSpouseMaintenance);
            // A positive maintenance income ends the sequence with nothing. A missing entry, a
            // zero amount or a negative amount all fall through to the statement request.
            if (income != null && income.Amount > 0)
                yield break;

            // The value is null because a single statement covers the whole case and is not tied
            // to any record.
            yield return new(FileTypeCategory.ChildSupportStatements, null);
        }
    }
}
