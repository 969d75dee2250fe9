using Prilaren.Abstractions.Forms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.ApplicationForm
{
    /// <summary>
    /// Provides file identifiers for hardship reasons documentation based on the specified application form data.
    /// </summary>
    public class HardshipReasonsFileIdentifierProvider : IAppFormFileIdentifierProvider
    {
        /// <summary>
        /// Gets the file identifiers for hardship reasons documentation based on the specified form data.
        /// </summary>
        /// <param name="formData">The application form data used to determine which hardship reasons documentation is required.</param>
        /// <returns>An enumerable collection of key-value pairs, where each key-value pair represents a file type category and
        /// its corresponding identifier for the required hardship reason. The collection will include identifiers for
        /// all applicable hardship reasons based on the form data.</returns>
        public IEnumerable<KeyValuePair<FileTypeCategory, string?>> GetFileIdentifiers(AppFormDataModel formData)
        {
            // Every enum value is checked in declaration order, so the output follows the enum's
            // order and holds at most one entry per reason.
            foreach (var hardshipReason in Enum.GetValues(typeof(CircumstancesReasons)).Cast<CircumstancesReasons>())
            {
                // A reason yields an entry only when its matching flag on the form is set.
                if (IsHardshipReasonRequired(hardshipReason, formData))
                {
                    // The identifier is the reason's numeric value as text, for example a reason
                    // with value 3 gives "3". Renumbering the enum would break the match with
                    // files already stored under the old identifiers.
                    yield return new(FileTypeCategory.HardshipReasons, ((byte)hardshipReason).ToString());
                }
            }
        }

        /// <summary>
        /// Determines whether a specific hardship reason is required based on the provided form data.
        /// </summary>
        /// <remarks>The requirement for documentation is determined by boolean flags in the <paramref
        /// name="formData"/> parameter.  Each flag corresponds to a specific hardship reason, and this method evaluates
        /// the relevant flag to determine if the reason is required.</remarks>
        /// <param name="hardshipReason">The hardship reason to evaluate.</param>
        /// <param name="formData">The application form data containing information about the circumstances leading to hardship.</param>
        /// <returns><see langword="true"/> if the specified hardship reason is required; otherwise, <see langword="false"/>.</returns>
        private static bool IsHardshipReasonRequired(CircumstancesReasons hardshipReason, AppFormDataModel formData)
        {
            // Each reason maps to exactly one flag. A reason added to the enum without an arm here
            // falls to false and is never required, so new reasons need a matching arm.
            return hardshipReason switch
            {
                CircumstancesReasons.LostEmployment => formData.IsLostEmployment,
                CircumstancesReasons.PartnerLostEmployment => formData.IsPartnerLostEmployment,
                CircumstancesReasons.Overcommitment => formData.IsOverCommitment,
                CircumstancesReasons.IncomeReduction => formData.IsIncomeReduction,
                CircumstancesReasons.LostSecondJob => formData.IsLostSecondJob,
                CircumstancesReasons.BirthOfChild => formData.IsBirthOfChild,
                CircumstancesReasons.MedicalCircumstances => formData.IsMedicalCircumstances,
                CircumstancesReasons.RelationshipBreakdown => formData.IsRelationshipBreakdown,
                CircumstancesReasons.LostFamilyMember => formData.IsLostFamilyMember,
                CircumstancesReasons.BusinessChallenges => formData.IsBusinessChallenges,
                CircumstancesReasons.Addiction => formData.IsAddiction,
                CircumstancesReasons.UnexpectedExpenses => formData.IsUnexpectedExpenses,
                CircumstancesReasons.Incarceration => formData.IsIncarceration,
                CircumstancesReasons.NaturalDisaster => formData.IsNaturalDisaster,
                _ => false
            };
        }
    }
}
