/*
 * Maps detailed income categories onto broader income types and converts both enums to and from
 * the integer list ids used by Prilaren. These conversions rely on the enum numeric values being
 * equal to those ids.
 */
using Prilaren.Abstractions.Forms;

namespace Prilaren.Abstractions.Extensions
{
    public static class IncomeTypeExtensions
    {
        /// <summary>
        /// Several detail types share one income type; for example, WagesJob2 and WagesJob3 both
        /// become SecondJob. Unknown and any other value without an arm throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static IncomeType GetIncomeType(this IncomeDetailType detailType) => detailType switch
        {
            IncomeDetailType.WagesJob1 => IncomeType.Wages,
            IncomeDetailType.WagesJob2 => IncomeType.SecondJob,
            IncomeDetailType.WagesJob3 => IncomeType.SecondJob,

            IncomeDetailType.TaxableAllowances => IncomeType.Other,
            IncomeDetailType.Overtime => IncomeType.OvertimeAndBenefits,
            IncomeDetailType.TaxableTrustDistributions => IncomeType.OvertimeAndBenefits,
            IncomeDetailType.TaxableCentrelink => IncomeType.TaxableCentrelink,
            IncomeDetailType.NetRental => IncomeType.Investment,
            IncomeDetailType.DividendsAndInterest => IncomeType.Investment,
            IncomeDetailType.SoleTrader => IncomeType.Wages,
            IncomeDetailType.Partnership => IncomeType.Wages,
            IncomeDetailType.OtherTaxable => IncomeType.Other,

            IncomeDetailType.NonTaxableBenefits => IncomeType.OvertimeAndBenefits,
            IncomeDetailType.NonTaxableCentrelink => IncomeType.NonTaxableCentrelink,
            IncomeDetailType.ChildOrSpouseMaintenance => IncomeType.ChildOrSpouseMaintenance,
            IncomeDetailType.OtherNonTaxable => IncomeType.Other,

            _ => throw new System.ArgumentOutOfRangeException(nameof(detailType), detailType, null),
        };

        /// <summary>
        /// Depends on the IncomeType numeric values matching the Prilaren list ids.
        /// </summary>
        public static int ToClnFldIncLstId(this IncomeType incomeType) => (int)incomeType;

        /// <summary>
        /// Inverse of PrilarenIdToIncomeDetailType for defined members, so a round trip returns the
        /// same member.
        /// </summary>
        public static int ToClnFldIncDtlLstId(this IncomeDetailType detailType) => (int)detailType;

        /// <summary>
        /// A missing id gives Unknown without consulting the enum.
        /// </summary>
        public static IncomeDetailType PrilarenIdToIncomeDetailType(int? clnFldIncDtlLstId)
            => clnFldIncDtlLstId.HasValue ? PrilarenIdToIncomeDetailType(clnFldIncDtlLstId.Value) : IncomeDetailType.Unknown;


        /// <summary>
        /// An id with no IncomeDetailType member becomes Unknown instead of an undefined cast
        /// value, so callers only ever see named members.
        /// </summary>
        public static IncomeDetailType PrilarenIdToIncomeDetailType(int clnFldIncDtlLstId)
            => System.Enum.IsDefined((IncomeDetailType)clnFldIncDtlLstId) switch
            {
                true => (IncomeDetailType)clnFldIncDtlLstId,
                _ => IncomeDetailType.Unknown
            };
    }
}
