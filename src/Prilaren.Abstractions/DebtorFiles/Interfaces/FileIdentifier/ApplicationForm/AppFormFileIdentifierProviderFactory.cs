using System.Collections.Generic;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.ApplicationForm
{
    /// <summary>
    /// Provides factory methods for creating collections of file identifiers for customers and creditors.
    /// </summary>
    /// <remarks>This class allows for the creation of a collection of identifiers for both customer and
    /// creditor file handling. Use the static methods to generate the collections as needed.</remarks>
    public static class AppFormFileIdentifierProviderFactory
    {
        /// <summary>
        /// Creates a collection of file identifier providers for a customer application form.
        /// </summary>
        /// <remarks>The returned collection includes all file identifier providers relevant to the
        /// customer application process. This method is typically used when initializing file handling for customer
        /// forms.</remarks>
        /// <returns>An enumerable collection of <see cref="IAppFormFileIdentifierProvider"/> instances, where each provider is
        /// responsible for identifying specific file types within a customer's application form.</returns>
        public static IEnumerable<IAppFormFileIdentifierProvider> CreateCustomerProviders()
        {
            // The order of this list sets the order in which required files are produced when
            // callers concatenate the results. Each call builds new provider instances, so callers
            // never share state between calls. The application form PDF comes first and appears
            // only in the customer set.
            return
                [
                    new AppFormPdfFileIdentifierProvider(),
                    new PhotoIdentificationFileIdentifierProvider(),
                    new BankStatementsFileIdentifierProvider(),
                    new SecuredDebtFileIdentifierProvider(),
                    new UnsecuredDebtFileIdentifierProvider(),
                    new PayslipsFileIdentifierProvider(),
                    new BASStatementsFileIdentifierProvider(),
                    new CentrelinkStatementsFileIdentifierProvider(),
                    new ChildSupportStatementsFileIdentifierProvider(),
                    new EvidenceOfIncomeFileIdentifierProvider(),
                    new HardshipReasonsFileIdentifierProvider(),
                    new StatementOfSharesFileIdentifierProvider(),
                ];
        }
        /// <summary>
        /// Creates a collection of file identifier providers for creditor-related files.
        /// </summary>
        /// <remarks>The returned collection includes the same providers as the customer collection,
        /// except the application form PDF provider.</remarks>
        /// <returns>An enumerable collection of <see cref="IAppFormFileIdentifierProvider"/> instances, where each provider is
        /// responsible for identifying specific file types within a creditor.</returns>
        public static IEnumerable<IAppFormFileIdentifierProvider> CreateCreditorProviders()
        {
            // This is the same list as the customer set minus the application form PDF, in the
            // same order. Keep the two lists in step when a provider is added or removed, or
            // customers and creditors will see different required files.
            return
                [
                    new PhotoIdentificationFileIdentifierProvider(),
                    new BankStatementsFileIdentifierProvider(),
                    new SecuredDebtFileIdentifierProvider(),
                    new UnsecuredDebtFileIdentifierProvider(),
                    new PayslipsFileIdentifierProvider(),
                    new BASStatementsFileIdentifierProvider(),
                    new CentrelinkStatementsFileIdentifierProvider(),
                    new ChildSupportStatementsFileIdentifierProvider(),
                    new EvidenceOfIncomeFileIdentifierProvider(),
                    new HardshipReasonsFileIdentifierProvider(),
                    new StatementOfSharesFileIdentifierProvider(),
                ];
        }

        /// <summary>
        /// Creates a collection of file identifier providers for the creditor application form.
        /// </summary>
        /// <returns>A collection of <see cref="IAppFormFileIdentifierProvider"/> instances configured for the creditor
        /// application form, holding the LoA file identifier provider.</returns>
        public static IEnumerable<IAppFormFileIdentifierProvider> CreateCreditorLoaProvider()
        {
            // This holds the LoA provider alone and is kept separate from the creditor set, so
            // callers choose whether the LoA file is required.
            return
                [
                    new LoaFileIdentifierProvider(),
                ];
        }
    }

}
