/*
 * Defines three nested sets of ComplianceItem values used as reference box headers and fields.
 * ReferenceBoxHeaders copies ReferenceBoxHeadersInitialize and adds asset and debt items.
 * ReferenceBoxFields copies ReferenceBoxHeaders and adds income, support and expense items, so
 * each later set contains every member of the earlier one. Every property builds a fresh HashSet
 * on each read, so callers may add to or remove from the result without affecting other callers.
 */
using Prilaren.Abstractions.Enums;
using System.Collections.Generic;

namespace Prilaren.Abstractions.Extensions.Compliance;

public static class ReferenceBoxConfigurations
{
    /// <summary>
    /// This is the base set of section headers. Changes here flow into both larger sets, because
    /// they are built from it on every read.
    /// </summary>
    public static HashSet<ComplianceItem> ReferenceBoxHeadersInitialize => new HashSet<ComplianceItem>
    {
        ComplianceItem.IdVerification,
        ComplianceItem.LivingArrangements,
        ComplianceItem.CurrentResidence,
        ComplianceItem.PreviousResidence,
        ComplianceItem.Employment,
        ComplianceItem.BusinessDetails,
        ComplianceItem.TrustDetails,
        ComplianceItem.CompanyDetails,
        ComplianceItem.Circumstances,
        ComplianceItem.LivingCosts,
        ComplianceItem.LossOfEmployment,
        ComplianceItem.ReductionOfIncome,
        ComplianceItem.LossSecondJob,
        ComplianceItem.PartnerLossEmployment,
        ComplianceItem.OvercommitmentOnCredit,
        ComplianceItem.UnexpectedExpenses,
        ComplianceItem.MedicalCircumstances,
        ComplianceItem.BirthOfChild,
        ComplianceItem.LossOfFamilyMember,
        ComplianceItem.RelationshipBreakdown,
        ComplianceItem.BusinessChallenges,
        ComplianceItem.NaturalDisaster,
        ComplianceItem.Addiction,
        ComplianceItem.Incarceration,
        ComplianceItem.Expenses,
        ComplianceItem.ReviewInformalTerms
    };

    /// <summary>
    /// Reading this property also builds a new ReferenceBoxHeadersInitialize set to copy from, then
    /// adds the four extra items.
    /// </summary>
    public static HashSet<ComplianceItem> ReferenceBoxHeaders => new HashSet<ComplianceItem>(ReferenceBoxHeadersInitialize)
    {
        ComplianceItem.Asset,
        ComplianceItem.SecuredDebt,
        ComplianceItem.UnsecuredDebt,
        ComplianceItem.UnsecuredExcludeThreshold
    };

    /// <summary>
    /// Each read builds all three sets in turn, so a caller checking membership in a loop may want
    /// to keep the result rather than re-read it. The initializer calls Add for each entry, and Add
    /// ignores an item already present, so repeated entries such as PartnerSoleTrader are held
    /// once. Some items the mapper can return, such as ExcessiveCarCosts or PersonalAccident, are
    /// not in this set.
    /// </summary>
    public static HashSet<ComplianceItem> ReferenceBoxFields => new HashSet<ComplianceItem>(ReferenceBoxHeaders)
    {
        ComplianceItem.PartnerGrossIncome,
        ComplianceItem.YearFinalised,
        ComplianceItem.SupportingSummary,
        ComplianceItem.WagesJob1,
        ComplianceItem.WagesJob2,
        ComplianceItem.SoleTrader,
        ComplianceItem.NonTaxableBenefits,
        ComplianceItem.NonTaxableCentrelink,
        ComplianceItem.TaxableCentrelink,
        ComplianceItem.IncomeTrust,
        ComplianceItem.ChildOrSpouseMaintenance,
        ComplianceItem.NetRental,
        ComplianceItem.OtherTaxable,
        ComplianceItem.PaymentsFromDependantsTowardSecuredDebts,
        ComplianceItem.SupportOther,
        ComplianceItem.PartnerWagesJob1,
        ComplianceItem.PartnerWagesJob2,
        ComplianceItem.PartnerNonTaxableBenefits,
        ComplianceItem.PartnerIncomeTrust,
        ComplianceItem.PartnerTaxableCentrelink,
        ComplianceItem.PartnerNetRental,
        ComplianceItem.PartnerDividendsAndInterest,
        ComplianceItem.PartnerSoleTrader,
        ComplianceItem.PartnerSoleTrader,
        ComplianceItem.PartnerNonTaxableCentrelink,
        ComplianceItem.PartnerChildOrSpouseMaintenance,
        ComplianceItem.PartnerOtherTaxable,
        ComplianceItem.PartnerPaymentsFromDependantsTowardSecuredDebts,
        ComplianceItem.PartnerSupportOther,
        ComplianceItem.ExpenseContribution,
        ComplianceItem.HouseholdExpenditure,
        ComplianceItem.Rent,
        ComplianceItem.Board,
        ComplianceItem.Rates,
        ComplianceItem.HomeMaintenance,
        ComplianceItem.Food,
        ComplianceItem.PhoneInternet,
        ComplianceItem.Entertainment,
        ComplianceItem.Utilities,
        ComplianceItem.HealthInsurance,
        ComplianceItem.Medical,
        ComplianceItem.SecuredCarPayments,
        ComplianceItem.ClothingShoesHair,
        ComplianceItem.CarCosts,
        ComplianceItem.Transport,
        ComplianceItem.OtherInsurance,
        ComplianceItem.SchoolFees,
        ComplianceItem.ChildCare,
        ComplianceItem.ChildSupportPayment,
        ComplianceItem.ChildExpenses,
        ComplianceItem.Fines,
        ComplianceItem.RentalGoods,
        ComplianceItem.Incidentals,
        ComplianceItem.NonDividendCreditorPayments,
        ComplianceItem.SecuredCreditorPayments,
        ComplianceItem.OtherExpenses,
        ComplianceItem.Mortgage,
        ComplianceItem.OtherHousehold,
        ComplianceItem.BankStatements,
    };
}
