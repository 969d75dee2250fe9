/*
 * Collects the files a creditor must supply as a map from category to a set of identifiers. Each
 * method runs provider lists built once in the constructor, appends every pair to one list, then
 * groups by category, so equal identifiers collapse and a null identifier stays as a null entry.
 * When the default solution is not the hardship plan, only application form pairs are returned and
 * nothing throws.
 */
using Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.ApplicationForm;
using Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.ZALVORO;
using Prilaren.Abstractions.Forms;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier;

public class CreditorFileIdentifierManager
{
    private readonly IEnumerable<IAppFormFileIdentifierProvider> _creditorAppFormProviders;
    private readonly IEnumerable<IAppFormFileIdentifierProvider> _creditorLoaProvider;
    private readonly IEnumerable<ITemporaryHardshipPlanFileIdentifierProvider> _creditorZALVOROProviders;

    public CreditorFileIdentifierManager()
    {
        _creditorAppFormProviders = AppFormFileIdentifierProviderFactory.CreateCreditorProviders();
        _creditorLoaProvider = AppFormFileIdentifierProviderFactory.CreateCreditorLoaProvider();
        _creditorZALVOROProviders = TemporaryHardshipPlanFileIdentifierProviderFactory.CreateCreditorProviders();
    }

    public Dictionary<FileTypeCategory, HashSet<string>> GetCreditorZALVOROFileIdentifiers(AppFormDataModel formData)
    {
        var identifiers = new List<KeyValuePair<FileTypeCategory, string>>();
        
        foreach (var provider in _creditorAppFormProviders)
        {
            var providerIdentifiers = provider.GetFileIdentifiers(formData);
            identifiers.AddRange(providerIdentifiers);
        }
        
        // ZALVORO identifiers are added only when the temporary hardship plan is the default solution.
        if (formData.DefaultSolution == ReviveSuggestion.STHA)
        {
            foreach (var provider in _creditorZALVOROProviders)
            {
                var providerIdentifiers = provider.GetFileIdentifiers();
                identifiers.AddRange(providerIdentifiers);
            }
        }
        
        // Example for a hardship plan: the three creditor providers add SignedEngagementKitZALVORO
        // {"letter-of-authority"}, Proposal {null} and ZALVOROAdditionalDocuments {null}, merged
        // with any application form pairs of the same category.
        return identifiers
            .GroupBy(x => x.Key)
            .ToDictionary(
                group => group.Key,
                group => new HashSet<string>(group.Select(x => x.Value).Distinct().ToHashSet()));
    }
    
    /// <summary>
    /// Unlike the hardship-plan method, no default-solution check is made and only the Loa provider
    /// list is consulted.
    /// </summary>
    public Dictionary<FileTypeCategory, HashSet<string>> GetCreditorLoaFileIdentifiers(AppFormDataModel formData)
    {
        var identifiers = new List<KeyValuePair<FileTypeCategory, string>>();
        
        foreach (var provider in _creditorLoaProvider)
        {
            var providerIdentifiers = provider.GetFileIdentifiers(formData);
            identifiers.AddRange(providerIdentifiers);
        }
        
        // Grouping before ToDictionary means a category reported by several providers never raises
        // a duplicate-key error; it gets one set holding all its identifiers.
        return identifiers
            .GroupBy(x => x.Key)
            .ToDictionary(
                group => group.Key,
                group => new HashSet<string>(group.Select(x => x.Value).Distinct().ToHashSet()));
    }
}
