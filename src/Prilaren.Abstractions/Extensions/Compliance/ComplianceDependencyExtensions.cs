/*
 * Derives four dependency maps over ComplianceItem from the configuration sets, once, when the
 * type is first used. Two are forward maps: each reference box to the fields it needs, and each
 * verification header to the items it needs. The other two are the inverse of each, built from the
 * forward maps during static initialization, so they hold exactly the reverse edges. The public
 * getters return a copy of the cached set, so callers may change the result freely, and they fall
 * back to a set holding just the queried item when it has no entry. ComplianceChecklistManager
 * uses the header dependencies to decide which ticks each header group contains.
 */
using Prilaren.Abstractions.Enums;

namespace Prilaren.Abstractions.Extensions.Compliance;

public static class ComplianceDependencyExtensions
{
    /// <summary>
    /// Static field initializers run in textual order. ReferenceBoxDependencies must stay above
    /// ComplianceItemDependents, and VerificationTickHeaderDependencies above
    /// VerificationTickDependents. If either pair were swapped, the inversion would receive null
    /// and the type initializer would throw.
    /// </summary>
    private static readonly Dictionary<ComplianceItem, HashSet<ComplianceItem>> ReferenceBoxDependencies = InitializeReferenceBoxDependencies();
    private static readonly Dictionary<ComplianceItem, HashSet<ComplianceItem>> ComplianceItemDependents = InitializeComplianceItemDependents();
    private static readonly Dictionary<ComplianceItem, HashSet<ComplianceItem>> VerificationTickHeaderDependencies = InitializeComplianceItemSectionDependencies();
    private static readonly Dictionary<ComplianceItem, HashSet<ComplianceItem>> VerificationTickDependents = InitializeVerificationTickDependents();

    public static HashSet<ComplianceItem> GetReferenceBoxDependencies(this ComplianceItem referenceBox)
    {
        // Keys come from ReferenceBoxConfigurations.ReferenceBoxFields; any other item yields a
        // set containing only referenceBox.
        return new(ReferenceBoxDependencies.TryGetValue(referenceBox, out HashSet<ComplianceItem> requiredFields) ? requiredFields : new() { referenceBox });
    }

    public static HashSet<ComplianceItem> GetVerificationTickDependentReferenceBoxes(this ComplianceItem verificationTick)
    {
        // Returns the reference boxes whose field lists contain this item. An item that no box
        // lists gets itself back, the same result as an item whose only dependent is itself.
        return new(ComplianceItemDependents.TryGetValue(verificationTick, out HashSet<ComplianceItem> complianceItemDependents) ? complianceItemDependents : new() { verificationTick });
    }

    /// <summary>
    /// Goes up from the tick to every header whose list contains it, then down to all items those
    /// headers need. Example: if header H lists {a, b} and header K lists {b, c}, item b yields {a,
    /// b, c}. The headers themselves are added only if they appear in their own lists. An item that
    /// no header lists falls back to itself as the header, and, unless it is a header key, to a set
    /// of just itself.
    /// </summary>
    public static HashSet<ComplianceItem> GetAllRelatedDependencies(this ComplianceItem verificationTick)
    {
        HashSet<ComplianceItem> relatedDependencies = new();
        foreach (ComplianceItem verificationTickHeader in verificationTick.GetVerificationTickDependentHeaders())
        {
            relatedDependencies.UnionWith(verificationTickHeader.GetVerificationTickHeaderDependencies());
        }
        return relatedDependencies;
    }

    /// <summary>
    /// For a header key, this returns a copy of its configured list, which is empty for headers
    /// without a case in GetComplianceItemSectionDependencies. For any other item, it returns a set
    /// holding just that item.
    /// </summary>
    public static HashSet<ComplianceItem> GetVerificationTickHeaderDependencies(this ComplianceItem verificationTickHeader)
    {
        return new(VerificationTickHeaderDependencies.TryGetValue(verificationTickHeader, out HashSet<ComplianceItem> verificationTickReferenceBoxes) ? verificationTickReferenceBoxes : new() { verificationTickHeader });
    }

    /// <summary>
    /// Headers with an empty list add no edges, so they never appear in these results.
    /// </summary>
    public static HashSet<ComplianceItem> GetVerificationTickDependentHeaders(this ComplianceItem verificationTick)
    {
        return new(VerificationTickDependents.TryGetValue(verificationTick, out HashSet<ComplianceItem> complianceItems) ? complianceItems : new() { verificationTick });
    }

    private static HashSet<ComplianceItem> GetDependenciesForReferenceBox(this ComplianceItem item)
    {
        // Items without a case, such as Income, Expenses and ReviewDATerms, map to a set holding
        // only themselves. GetComplianceItemSectionDependencies differs: its default is an empty
        // set.
        return item switch
        {
            ComplianceItem.IdVerification => VerificationTickConfigurations.IdVerificationFields,
            ComplianceItem.LivingArrangements => VerificationTickConfigurations.LivingArrangementsFields,
            ComplianceItem.CurrentResidence => VerificationTickConfigurations.CurrentResidenceFields,
            ComplianceItem.PreviousResidence => VerificationTickConfigurations.PreviousResidenceFields,
            ComplianceItem.Employment => VerificationTickConfigurations.EmploymentFields,
            ComplianceItem.BusinessDetails => VerificationTickConfigurations.BusinessDetailsFields,
            ComplianceItem.CompanyDetails => VerificationTickConfigurations.CompanyDetailsFields,
            ComplianceItem.TrustDetails => VerificationTickConfigurations.TrustDetailsFields,
            ComplianceItem.Circumstances => VerificationTickConfigurations.CircumstancesFields,
            ComplianceItem.LivingCosts => VerificationTickConfigurations.LivingCostsFields,
            ComplianceItem.LossOfEmployment => VerificationTickConfigurations.LossEmploymentFields,
            ComplianceItem.ReductionOfIncome => VerificationTickConfigurations.ReductionIncomeFields,
            ComplianceItem.LossSecondJob => VerificationTickConfigurations.LossSecondJobFields,
            ComplianceItem.PartnerLossEmployment => VerificationTickConfigurations.PartnerLossEmploymentFields,
            ComplianceItem.OvercommitmentOnCredit => VerificationTickConfigurations.OvercommitmentCreditFields,
            ComplianceItem.UnexpectedExpenses => VerificationTickConfigurations.UnexpectedExpensesFields,
            ComplianceItem.MedicalCircumstances => VerificationTickConfigurations.MedicalCircumstancesFields,
            ComplianceItem.BirthOfChild => VerificationTickConfigurations.BirthOfChildFields,
            ComplianceItem.LossOfFamilyMember => VerificationTickConfigurations.LossFamilyMemberFields,
            ComplianceItem.RelationshipBreakdown => VerificationTickConfigurations.RelationshipBreakdownFields,
            ComplianceItem.BusinessChallenges => VerificationTickConfigurations.BusinessChallengesFields,
            ComplianceItem.NaturalDisaster => VerificationTickConfigurations.NaturalDisasterFields,
            ComplianceItem.Addiction => VerificationTickConfigurations.AddictionFields,
            ComplianceItem.Incarceration => VerificationTickConfigurations.IncarcerationFields,
            ComplianceItem.Asset => VerificationTickConfigurations.CombinedAssetsOwnedFields,
            ComplianceItem.SecuredDebt => VerificationTickConfigurations.SecuredDebtFields,
            ComplianceItem.UnsecuredDebt => VerificationTickConfigurations.UnsecuredDebtFields,
            ComplianceItem.ReviewInformalTerms => VerificationTickConfigurations.AdminReviewFields,
            _ => new() { item },
        };
    }

    private static Dictionary<ComplianceItem, HashSet<ComplianceItem>> InitializeReferenceBoxDependencies()
    {
        // ToDictionary throws if ReferenceBoxFields yields the same item twice, which would fail
        // the type initializer. Each configured box must therefore appear once.
        return ReferenceBoxConfigurations.ReferenceBoxFields.ToDictionary(x => x, y => y.GetDependenciesForReferenceBox());
    }

    private static Dictionary<ComplianceItem, HashSet<ComplianceItem>> InitializeComplianceItemDependents()
    {
        return ConvertDependenciesToDependentsMap(ReferenceBoxDependencies);
    }

    private static Dictionary<ComplianceItem, HashSet<ComplianceItem>> InitializeComplianceItemSectionDependencies()
    {
        // The same uniqueness rule applies to VerificationTickHeaders. A header without a case in
        // the switch is still a key, with an empty list.
        return VerificationTickConfigurations.VerificationTickHeaders.ToDictionary(x => x, y => y.GetComplianceItemSectionDependencies());
    }

    private static Dictionary<ComplianceItem, HashSet<ComplianceItem>> InitializeVerificationTickDependents()
    {
        return ConvertDependenciesToDependentsMap(VerificationTickHeaderDependencies);
    }

    /// <summary>
    /// Turns dependent-to-dependencies into dependency-to-dependents. Example: {A: {x, y}, B: {y}}
    /// becomes {x: {A}, y: {A, B}}. An item that no set lists gets no key, and a key with an empty
    /// set adds nothing; the getters' fallback covers both cases.
    /// </summary>
    private static Dictionary<ComplianceItem, HashSet<ComplianceItem>> ConvertDependenciesToDependentsMap(Dictionary<ComplianceItem, HashSet<ComplianceItem>> DependentToDependencies)
    {
        Dictionary<ComplianceItem, HashSet<ComplianceItem>> dependentsMap = new();

        foreach (KeyValuePair<ComplianceItem, HashSet<ComplianceItem>> kvp in DependentToDependencies)
        {
            ComplianceItem dependent = kvp.Key;
            foreach (ComplianceItem dependency in kvp.Value)
            {
                // The set is created the first time a dependency is seen. Later passes add to it
                // in place, because value refers to the set stored in the map.
                if (!dependentsMap.TryGetValue(dependency, out HashSet<ComplianceItem> value))
                {
                    value = new HashSet<ComplianceItem>();
                    dependentsMap[dependency] = value;
                }

                value.Add(dependent);
            }
        }
        return dependentsMap;
    }

    private static HashSet<ComplianceItem> GetComplianceItemSectionDependencies(this ComplianceItem verificationTickGroup)
    {
        // ReviewDATerms and ReviewInformalTerms map to the same AdminReviewFields. Both have no
        // linked entity, so ComplianceChecklistManager gives those shared items one tick across
        // the two review headers.
        return verificationTickGroup switch
        {
            ComplianceItem.IdVerification => VerificationTickConfigurations.IdVerificationFields,
            ComplianceItem.LivingArrangements => VerificationTickConfigurations.LivingArrangementsFields,
            ComplianceItem.CurrentResidence => VerificationTickConfigurations.CurrentResidenceFields,
            ComplianceItem.PreviousResidence => VerificationTickConfigurations.PreviousResidenceFields,
            ComplianceItem.Employment => VerificationTickConfigurations.EmploymentFields,
            ComplianceItem.BusinessDetails => VerificationTickConfigurations.BusinessDetailsFields,
            ComplianceItem.CompanyDetails => VerificationTickConfigurations.CompanyDetailsFields,
            ComplianceItem.TrustDetails => VerificationTickConfigurations.TrustDetailsFields,
            ComplianceItem.Circumstances => VerificationTickConfigurations.CircumstancesFields,
            ComplianceItem.LivingCosts => VerificationTickConfigurations.LivingCostsFields,
            ComplianceItem.LossOfEmployment => VerificationTickConfigurations.LossEmploymentFields,
            ComplianceItem.ReductionOfIncome => VerificationTickConfigurations.ReductionIncomeFields,
            ComplianceItem.LossSecondJob => VerificationTickConfigurations.LossSecondJobFields,
            ComplianceItem.PartnerLossEmployment => VerificationTickConfigurations.PartnerLossEmploymentFields,
            ComplianceItem.OvercommitmentOnCredit => VerificationTickConfigurations.OvercommitmentCreditFields,
            ComplianceItem.UnexpectedExpenses => VerificationTickConfigurations.UnexpectedExpensesFields,
            ComplianceItem.MedicalCircumstances => VerificationTickConfigurations.MedicalCircumstancesFields,
            ComplianceItem.BirthOfChild => VerificationTickConfigurations.BirthOfChildFields,
            ComplianceItem.LossOfFamilyMember => VerificationTickConfigurations.LossFamilyMemberFields,
            ComplianceItem.RelationshipBreakdown => VerificationTickConfigurations.RelationshipBreakdownFields,
            ComplianceItem.BusinessChallenges => VerificationTickConfigurations.BusinessChallengesFields,
            ComplianceItem.NaturalDisaster => VerificationTickConfigurations.NaturalDisasterFields,
            ComplianceItem.Addiction => VerificationTickConfigurations.AddictionFields,
            ComplianceItem.Incarceration => VerificationTickConfigurations.IncarcerationFields,
            ComplianceItem.Asset => VerificationTickConfigurations.CombinedAssetsOwnedFields,
            ComplianceItem.SecuredDebt => VerificationTickConfigurations.SecuredDebtFields,
            ComplianceItem.UnsecuredDebt => VerificationTickConfigurations.UnsecuredDebtFields,
            ComplianceItem.Income => VerificationTickConfigurations.IncomeFields,
            ComplianceItem.PartnerIncome => VerificationTickConfigurations.PartnerIncomeFields,
            ComplianceItem.Expenses => VerificationTickConfigurations.ExpensesFields,
            ComplianceItem.BudgetSummary => VerificationTickConfigurations.BudgetSummaryFields,
            ComplianceItem.ReviewDATerms => VerificationTickConfigurations.AdminReviewFields,
            ComplianceItem.ReviewInformalTerms => VerificationTickConfigurations.AdminReviewFields,
            _ => new(),
        };
    }
}
