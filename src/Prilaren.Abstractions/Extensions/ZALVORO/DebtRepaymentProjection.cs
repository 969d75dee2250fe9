using Prilaren.Abstractions.Enums;
using System;

namespace Prilaren.Abstractions.Extensions.ZALVORO
{
    /// <summary>
    /// This is an interim projection for one debt. The deviation is measured from the 10.00 minimum
    /// offer.
    /// </summary>
    public class DebtRepaymentProjection : IDebtIdentifier
    {
        public Guid Id { get; init; }
        public double GetAmountOwing { get; init; }

        /// <summary>
        /// The offer amount determined by the algorithm.
        /// </summary>
        public decimal ExpectedOfferAmount { get; set; }

        /// <summary>
        /// The difference between the creditor's expected offer amount and the $10 proposal amount.
        /// </summary>
        public decimal ProposalOfferDeviation { get; set; }

        public DebtRepaymentProjection(IDebtIdentifier debtIdentifier)
        {
            Id = debtIdentifier.Id;
            GetAmountOwing = debtIdentifier.GetAmountOwing;
        }

        /// <summary>
        /// This parameterless constructor leaves Id empty and the amount owing at zero.
        /// </summary>
        public DebtRepaymentProjection() { }
    }
}
