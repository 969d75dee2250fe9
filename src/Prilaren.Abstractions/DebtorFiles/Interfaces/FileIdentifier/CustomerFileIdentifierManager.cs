/*
 * Builds the customer's required-file map for the application form, the temporary hardship plan or
 * bankruptcy. Each method starts from the same application form providers, adds the providers for
 * the chosen solution, and groups the pairs by category into sets of identifiers, so a category
 * from two providers gets the union. The hardship and bankruptcy methods throw
 * InvalidOperationException unless the form's default solution matches, so callers must check it
 * before calling.
 */
using Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.ApplicationForm;
using Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.BankruptcyForm;
using Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.ZALVORO;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier;

public class CustomerFileIdentifierManager
{
    private readonly IEnumerable<IAppFormFileIdentifierProvider> _customerAppFormProviders;
    private readonly IEnumerable<ITemporaryHardshipPlanFileIdentifierProvider> _customerZALVOROProviders;
    private readonly IEnumerable<IBankruptcyFormFileIdentifierProvider> _customerBankruptcyFormProviders;

    public CustomerFileIdentifierManager()
    {
        _customerAppFormProviders = AppFormFileIdentifierProviderFactory.CreateCustomerProviders();
        _customerZALVOROProviders = TemporaryHardshipPlanFileIdentifierProviderFactory.CreateCustomerProviders();
        _customerBankruptcyFormProviders = BankruptcyFormFileIdentifierProviderFactory.CreateProviders();
    }

    public Dictionary<FileTypeCategory, HashSet<string>> GetCustomerAppFormFileIdentifiers(AppFormDataModel formData)
    {
        var identifiers = new List<KeyValuePair<FileTypeCategory, string>>();
        
        foreach (var provider in _customerAppFormProviders)
        {
            var providerIdentifiers = provider.GetFileIdentifiers(formData);
            identifiers.AddRange(providerIdentifiers);
        }
        
        // Grouping before ToDictionary keeps repeated categories from causing a duplicate-key
        // error, and an identifier seen twice within a category is kept once.
        return identifiers
            .GroupBy(x => x.Key)
            .ToDictionary(
                group => group.Key,
                group => new HashSet<string>(group.Select(x => x.Value).Distinct().ToHashSet()));
    }
    
    public Dictionary<FileTypeCategory, HashSet<string>> GetCustomerZALVOROFileIdentifiers(AppFormDataModel formData)
    {
        // The guard runs before any provider, so a mismatched solution produces an exception and
        // no partial map.
        if (formData.DefaultSolution != ReviveSuggestion.STHA)
        {
            throw new InvalidOperationException("Temporary Hardship Plan was not selected.");
        }
        
        var identifiers = new List<KeyValuePair<FileTypeCategory, string>>();
        
        // Application form identifiers come first and ZALVORO identifiers are added to them; a
        // category both produce ends up with the union of their identifiers.
        foreach (var provider in _customerAppFormProviders)
        {
            var providerIdentifiers = provider.GetFileIdentifiers(formData);
            identifiers.AddRange(providerIdentifiers);
        }
        
        // Hardship providers take no arguments and read no form data; the single customer provider
        // adds SignedEngagementKitZALVORO {"engagement-kit"}, where the creditor instead gets
        // {"letter-of-authority"}.
        foreach (var provider in _customerZALVOROProviders)
        {
            var providerIdentifiers = provider.GetFileIdentifiers();
            identifiers.AddRange(providerIdentifiers);
        }
        
        return identifiers
            .GroupBy(x => x.Key)
            .ToDictionary(
                group => group.Key,
                group => new HashSet<string>(group.Select(x => x.Value).Distinct().ToHashSet()));
    }
    
    /// <summary>
    /// The court documents provider reads bankruptcyForm.IsLegalActions directly, so a null
    /// bankruptcyForm throws a NullReferenceException during enumeration.
    /// </summary>
    public Dictionary<FileTypeCategory, HashSet<string>> GetCustomerBankruptcyFormFileIdentifiers(AppFormDataModel formData, BankruptcyFormModel bankruptcyForm)
    {
        if (formData.DefaultSolution != ReviveSuggestion.Bankruptcy)
        {
            throw new InvalidOperationException("Bankruptcy was not selected.");
        }
        
        var identifiers = new List<KeyValuePair<FileTypeCategory, string>>();
        
        foreach (var provider in _customerAppFormProviders)
        {
            var providerIdentifiers = provider.GetFileIdentifiers(formData);
            identifiers.AddRange(providerIdentifiers);
        }
        
        // With IsLegalActions true the providers in this document add PriorIncome {null} and
        // CourtDocuments {null}; with false or null only PriorIncome {null} is added.
        foreach (var provider in _customerBankruptcyFormProviders)
        {
            var providerIdentifiers = provider.GetFileIdentifiers(bankruptcyForm: bankruptcyForm, formData: formData);
            identifiers.AddRange(providerIdentifiers);
        }
        
        return identifiers
            .GroupBy(x => x.Key)
            .ToDictionary(
                group => group.Key,
                group => new HashSet<string>(group.Select(x => x.Value).Distinct().ToHashSet()));
    }
}
