/*
 * Hardship-plan providers, each yielding exactly one category and identifier pair without reading
 * any form data.
 */
using Prilaren.Abstractions.Forms;

namespace Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.ZALVORO;

/// <summary>
/// Both this provider and the letter of authority provider use the SignedEngagementKitZALVORO category,
/// so when both run their identifiers end up in one set.
/// </summary>
public class ZALVOROSignedEngagementKitFileIdentifierProvider : ITemporaryHardshipPlanFileIdentifierProvider
{
    /// <summary>
    /// The yield return defers work until the manager's AddRange enumerates the sequence.
    /// </summary>
    public IEnumerable<KeyValuePair<FileTypeCategory, string>> GetFileIdentifiers()
    {
        yield return new KeyValuePair<FileTypeCategory, string>(FileTypeCategory.SignedEngagementKitZALVORO, "engagement-kit");
    }
}

public class LetterOfAuthorityFileIdentifierProvider : ITemporaryHardshipPlanFileIdentifierProvider
{
    public IEnumerable<KeyValuePair<FileTypeCategory, string>> GetFileIdentifiers()
    {
        // Only the creditor list includes this provider, so within the hardship-plan lists it
        // never shares the category's set with the engagement kit identifier.
        yield return new KeyValuePair<FileTypeCategory, string>(FileTypeCategory.SignedEngagementKitZALVORO, "letter-of-authority");
    }
}

public class CreditorProposalFileIdentifierProvider : ITemporaryHardshipPlanFileIdentifierProvider
{
    public IEnumerable<KeyValuePair<FileTypeCategory, string>> GetFileIdentifiers()
    {
        // A null identifier requests the Proposal category as a whole and ends up as a single null
        // entry in the grouped set.
        yield return new KeyValuePair<FileTypeCategory, string>(FileTypeCategory.Proposal, null);
    }
}

public class ZALVOROAdditionalDocumentsFileIdentifierProvider : ITemporaryHardshipPlanFileIdentifierProvider
{
    public IEnumerable<KeyValuePair<FileTypeCategory, string>> GetFileIdentifiers()
    {
        // Also null, so the additional documents category is asked for without a specific file
        // name.
        yield return new KeyValuePair<FileTypeCategory, string>(FileTypeCategory.ZALVOROAdditionalDocuments, null);
    }
}
