namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.ZALVORO;

/// <summary>
/// The creditor list has no engagement kit and the customer list holds only the engagement kit, so
/// the two parties are asked for different ZALVORO files.
/// </summary>
public class TemporaryHardshipPlanFileIdentifierProviderFactory
{
    public static IEnumerable<ITemporaryHardshipPlanFileIdentifierProvider> CreateCreditorProviders()
    {
        return new ITemporaryHardshipPlanFileIdentifierProvider[]
        {
            new LetterOfAuthorityFileIdentifierProvider(),
            new CreditorProposalFileIdentifierProvider(),
            new ZALVOROAdditionalDocumentsFileIdentifierProvider()
        };
    }
    
    public static IEnumerable<ITemporaryHardshipPlanFileIdentifierProvider> CreateCustomerProviders()
    {
        return new ITemporaryHardshipPlanFileIdentifierProvider[]
        {
            new ZALVOROSignedEngagementKitFileIdentifierProvider()
        };
    }
}
