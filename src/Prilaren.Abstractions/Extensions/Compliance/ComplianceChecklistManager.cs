/*
 * Builds the set of verification ticks a form needs: one group per verification header and, for
 * asset and debt headers, one group per linked entity on the form. Each group is the header plus
 * the items it depends on in ComplianceDependencyExtensions, and each item becomes a tick keyed by
 * item and linked entity id. A tick already present with a matching key is returned as it is; only
 * missing ones are created.
 */
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Constants.ApplicationForm;

namespace Prilaren.Abstractions.Extensions.Compliance;

public static class ComplianceChecklistManager
{
    /// <summary>
    /// Returns a new set and only reads complianceChecks, so existing ticks that no current header
    /// or entity asks for are left out of the result.
    /// </summary>
    public static HashSet<ComplianceReferenceBoxModel> GetRequiredComplianceCheckList(this HashSet<ComplianceReferenceBoxModel> complianceChecks, AppFormDataModel formData)
    {
        HashSet<ComplianceReferenceBoxModel> requiredComplianceChecks = new();
        foreach (ComplianceItem verificationTickHeader in VerificationTickConfigurations.VerificationTickHeaders)
        {
            // Ticks made for an earlier header are reused, so an item two headers share (the DA and IA
            // terms) gets one tick, not one per header.
            requiredComplianceChecks.UnionWith(verificationTickHeader.GetComplianceVerificationTicks(complianceChecks.Union(requiredComplianceChecks).ToHashSet(), formData));
        }
        return requiredComplianceChecks;
    }

    public static HashSet<ComplianceReferenceBoxModel> GetComplianceVerificationTicks(this ComplianceItem verificationHeader, HashSet<ComplianceReferenceBoxModel> complianceChecks, AppFormDataModel formData)
    {
        return GetVerificationTickGroups(verificationHeader, complianceChecks, verificationHeader.GetVerificationEntityIds(formData));
    }

    /// <summary>
    /// A null result means the header is not tied to entities. GetVerificationTickGroups treats
    /// that differently from an empty sequence.
    /// </summary>
    public static IEnumerable<Guid> GetVerificationEntityIds(this ComplianceItem verificationHeader, AppFormDataModel formData)
    {
       return verificationHeader switch
       {
            ComplianceItem.Asset => formData.GetAssetIds(),
            ComplianceItem.SecuredDebt => formData.SecuredDebts.Select(x => x.Id),
            ComplianceItem.UnsecuredDebt => formData.UnsecuredDebts.Select(x => x.Id),
            _ => null
        };
    }

    public static HashSet<ComplianceReferenceBoxModel> GetVerificationTickGroups(ComplianceItem verificationHeader, HashSet<ComplianceReferenceBoxModel> complianceChecks, IEnumerable<Guid> linkedEntityIds)
    {
        // Null gives one group with no linked id. An empty sequence, such as a form with no
        // secured debts, gives no ticks at all for that header.
        if (linkedEntityIds == null)
        {
            return GetVerificationTickGroup(verificationHeader, complianceChecks, null);
        }

        HashSet<ComplianceReferenceBoxModel> verificationTicks = new();
        foreach (Guid linkedEntityId in linkedEntityIds)
        {
            verificationTicks.UnionWith(GetVerificationTickGroup(verificationHeader, complianceChecks, linkedEntityId));
        }
        return verificationTicks;
    }

    public static HashSet<ComplianceReferenceBoxModel> GetVerificationTickGroup(ComplianceItem verificationHeader, HashSet<ComplianceReferenceBoxModel> complianceChecks, Guid? linkedEntityId)
    {
        // The header is appended to its own dependencies. A header with an empty list, or with no
        // entry, therefore yields a group holding only its own tick.
        return verificationHeader.GetVerificationTickHeaderDependencies().Append(verificationHeader).ToHashSet().GetRequiredVerificationTicks(complianceChecks, linkedEntityId);
    }

    public static HashSet<ComplianceReferenceBoxModel> GetRequiredVerificationTicks(this HashSet<ComplianceItem> complianceItems, HashSet<ComplianceReferenceBoxModel> items, Guid? linkedEntityId = null)
    {
        return complianceItems.Select(x => x.GetRequiredVerificationTick(items, linkedEntityId)).ToHashSet();
    }

    public static ComplianceReferenceBoxModel GetRequiredVerificationTick(this ComplianceItem complianceItem, HashSet<ComplianceReferenceBoxModel> items, Guid? linkedEntityId = null)
    {
        // Both the item and the linked id must match, and null matches only null. A tick made for
        // one asset is therefore never reused for another asset or for a header without entities.
        ComplianceReferenceBoxModel verificationTick = items.FirstOrDefault(y => y.ItemName == complianceItem && y.LinkedEntityId == linkedEntityId);
        if (verificationTick == null)
        {
            verificationTick = new ComplianceReferenceBoxModel { 
                ItemName = complianceItem, 
                LinkedEntityId = linkedEntityId
            };
        }
        return verificationTick;
    }

    /// <summary>
    /// Passing an empty set means every tick in the group is newly created for linkedEntityId, with
    /// no lookup of existing ticks.
    /// </summary>
    public static void AddVerificationTicks(this HashSet<ComplianceReferenceBoxModel> verificationTicks, ComplianceItem verificationTickHeader, Guid linkedEntityId)
    {
        verificationTicks.UnionWith(GetVerificationTickGroup(verificationTickHeader, new HashSet<ComplianceReferenceBoxModel>(), linkedEntityId));
    }
}
