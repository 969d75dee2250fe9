using Prilaren.Abstractions.Forms;
using System.Collections.Generic;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.ApplicationForm
{
    /// <summary>
    /// Provides file identifiers for payslips based on the specified application form data.
    /// </summary>
    public class PayslipsFileIdentifierProvider : IAppFormFileIdentifierProvider
    {
        /// <summary>
        /// Gets the file identifiers for payslips based on the specified form data.
        /// </summary>
        /// <remarks>This method yields a file identifier for payslips if the employment status is one of
        /// the following: <see cref="EmploymentStatus.FullTime"/>, <see cref="EmploymentStatus.PartTime"/>, or <see
        /// cref="EmploymentStatus.Casual"/>.</remarks>
        /// <param name="formData">The form data containing employment information.</param>
        /// <returns>An enumerable collection of key-value pairs, where each key represents a <see cref="FileTypeCategory"/> and
        /// the value represents the file identifier. Returns an identifier for payslips if the employment status is
        /// Full-Time, Part-Time, or Casual.</returns>
        public IEnumerable<KeyValuePair<FileTypeCategory, string?>> GetFileIdentifiers(AppFormDataModel formData)
        {
            // Only full-time, part-time and casual work require payslips. Self-employed people get
            // BAS forms instead, and any other status yields nothing.
            if(formData.EmploymentStatus == EmploymentStatus.FullTime || formData.EmploymentStatus == EmploymentStatus.PartTime || formData.EmploymentStatus == EmploymentStatus.Casual)
            {
                // The value is null: a single payslip request covers the form, not one per job.
                yield return new(FileTypeCategory.Payslips, null);
            }
        }
    }
}
