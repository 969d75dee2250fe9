/*
 * Builds the fixed list of bankruptcy-form providers that the customer manager runs, with fresh
 * instances made on each call.
 */
namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.BankruptcyForm;

public class BankruptcyFormFileIdentifierProviderFactory
{
    public static IEnumerable<IBankruptcyFormFileIdentifierProvider> CreateProviders()
    {
        // Array order is only the order in which pairs are collected; the grouped dictionary the
        // manager returns does not depend on it.
        return new IBankruptcyFormFileIdentifierProvider[]
        {
            new PriorIncomeFileIdentifierProvider(),
            new CourtDocumentsFileIdentifierProvider(),
            new ChildSupportStatementsFileIdentifierProvider(),
            new FamilyLawDocumentsFileIdentifierProvider(),
            new SuperPayoutFileIdentifierProvider(),
            new AssetSoldReceiptFileIdentifierProvider(),
            new CompanyFinancialStatementsFileIdentifierProvider(),
            new TrustDeedFileIdentifierProvider(),
            new DVOPapersFileIdentifierProvider()
        };
    }
}
