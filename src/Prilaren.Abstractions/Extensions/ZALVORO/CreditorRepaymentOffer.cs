using Prilaren.Abstractions.Enums;
using System;

namespace Prilaren.Abstractions.Extensions.ZALVORO
{
    /// <summary>
    /// This is the final offer for one debt. OfferAmount is changed in place during rebalancing.
    /// </summary>
    public class CreditorRepaymentOffer : IDebtIdentifier
    {
        public Guid Id { get; init; }
        public double GetAmountOwing { get; init; }

        /// <summary>
        /// The offer amount determined by the algorithm.
        /// </summary>
        public decimal ExpectedOfferAmount { get; set; }

        /// <summary>
        /// The offer amount adjusted based on the creditor proposal deficit and surplus.
        /// </summary>
        public decimal OfferAmount { get; set; }

        public CreditorRepaymentOffer(IDebtIdentifier debtIdentifier)
        {
            Id = debtIdentifier.Id;
            GetAmountOwing = debtIdentifier.GetAmountOwing;
        }

        /// <summary>
        /// This parameterless constructor leaves Id empty and the amount owing at zero.
        /// </summary>
        public CreditorRepaymentOffer() { }
    }
}
