using Prilaren.Abstractions.Constants.ApplicationForm;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Exceptions;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Prilaren.Abstractions.Extensions.Shared;
using Prilaren.Abstractions.Forms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prilaren.Abstractions.Extensions.ZALVORO
{
    /// <summary>
    /// Hardship plan arithmetic. Every offer has a floor of 10.00 per debt, and when the release 2
    /// flag is on, a processing fee of 2.20 per debt is taken from the payment before it is shared
    /// out.
    /// </summary>
    public static class TemporaryHardshipPlanCalcExtensions
    {
        /// <summary>
        /// Calculates the hardship payment based on the given amount per frequency.
        /// </summary>
        /// <param name="amountPerFrequency">The amount per frequency.</param>
        /// <returns>The calculated hardship payment.</returns>
        public static decimal CalculateHardshipPayment(decimal amountPerFrequency)
        {
            // This rounds down to a multiple of 5, using RoundDownTo, and clamps at zero. For
            // example, 123.40 becomes 120, and a negative surplus becomes 0.
            return Math.Max(0, amountPerFrequency.RoundDownTo(5));
        }

        /// <summary>
        /// Gets the processing fee based on the feature availability.
        /// </summary>
        /// <param name="isZALVORORelease2PaymentsEnabled">Whether the ZALVORO release 2 is enabled.</param>
        /// <returns>The processing fee.</returns>
        public static decimal GetProcessingFee(bool isZALVORORelease2PaymentsEnabled)
        {
            return isZALVORORelease2PaymentsEnabled ? ZALVOROConstants.ProposalProcessingFee : 0m;
        }

        /// <summary>
        /// Calculates the proposal offer deviation based on the expected offer amount.
        /// </summary>
        /// <param name="expectedOffer">The expected offer amount.</param>
        /// <returns>The proposal offer deviation.</returns>
        public static decimal CalculateProposalOfferDeviation(decimal expectedOffer)
        {
            // The result is negative when the offer is below the 10.00 minimum and positive when
            // it is above. The deficit and surplus totals are built from these signs.
            return expectedOffer - ZALVOROConstants.MinimumCreditorOfferAmount;
        }

        /// <summary>
        /// Calculates the minimum creditor repayment based on the number of unsecured debts and feature availability.
        /// </summary>
        /// <param name="unsecuredDebtsCount">The number of unsecured debts.</param>
        /// <param name="isZALVORORelease2PaymentsEnabled">Whether the ZALVORO release 2 is enabled.</param>
        /// <returns>The minimum creditor repayment.</returns>
        public static decimal MinCreditorRepayment(this int unsecuredDebtsCount, bool isZALVORORelease2PaymentsEnabled)
        {
            // With the flag on, 3 debts need 3 × 12.20 = 36.60. With the flag off they need 3 ×
            // 10.00 = 30.00.
            return unsecuredDebtsCount * (ZALVOROConstants.MinimumCreditorOfferAmount + GetProcessingFee(isZALVORORelease2PaymentsEnabled));
        }

        /// <summary>
        /// Determines if the hardship payment is a moratorium based on the feature availability.
        /// </summary>
        /// <param name="hardshipPayment">The hardship payment.</param>
        /// <param name="unsecuredDebtsCount">The number of unsecured debts.</param>
        /// <param name="isZALVORORelease2PaymentsEnabled">Whether the ZALVORO release 2 is enabled.</param>
        /// <returns>True if it's a moratorium, false otherwise.</returns>
        public static bool IsMoratorium(this decimal hardshipPayment, int unsecuredDebtsCount, bool isZALVORORelease2PaymentsEnabled)
        {
            // A payment pause applies when the payment is zero or less, or when it cannot cover
            // the minimum plus the fee for every debt. For example, 35 with 3 debts and the flag
            // on is below 36.60, so a pause applies.
            return hardshipPayment <= 0 || (hardshipPayment - MinCreditorRepayment(unsecuredDebtsCount, isZALVORORelease2PaymentsEnabled)) < 0;
        }

        /// <summary>
        /// Calculates the available funds based on the hardship payment, attributed unsecured debt count, and feature availability.
        /// </summary>
        /// <param name="hardshipPayment">The hardship payment.</param>
        /// <param name="unsecuredDebtsCount">The number of unsecured debts.</param>
        /// <param name="isZALVORORelease2PaymentsEnabled">Whether the ZALVORO release 2 is enabled.</param>
        /// <returns>The available funds.</returns>
        public static decimal AvailableFunds(this decimal hardshipPayment, int unsecuredDebtsCount, bool isZALVORORelease2PaymentsEnabled)
        {
            // Fees come off before any split. For example, 100 with 3 debts and the flag on gives
            // 100 − 6.60 = 93.40. The result never goes below zero.
            return Math.Max(0, hardshipPayment - (unsecuredDebtsCount * GetProcessingFee(isZALVORORelease2PaymentsEnabled)));
        }

        /// <summary>
        /// Calculates the expected offer based on the hardship payment, debt percentage, unsecured debt count, and feature availability.
        /// </summary>
        /// <param name="hardshipPayment">The hardship payment.</param>
        /// <param name="debtPercentage">The debt percentage.</param>
        /// <param name="unsecuredDebtsCount">The unsecured debt count.</param>
        /// <param name="isZALVORORelease2PaymentsEnabled">Whether the ZALVORO release 2 is enabled.</param>
        /// <returns>The expected offer.</returns>
        public static decimal CalculateExpectedOffer(this decimal hardshipPayment, decimal debtPercentage, int unsecuredDebtsCount, bool isZALVORORelease2PaymentsEnabled)
        {
            // For example, a 25% share of 93.40 gives 23.35. There is no rounding at this step.
            return Math.Max(0, hardshipPayment.AvailableFunds(unsecuredDebtsCount, isZALVORORelease2PaymentsEnabled) * debtPercentage);
        }

        /// <summary>
        /// Creates the debt payment details for a specific debt.
        /// </summary>
        /// <param name="selectedDebt">The currently applicable debt.</param>
        /// <param name="debts">The list of all debts.</param>
        /// <param name="hardshipPayment">The personal surplus after expenses.</param>
        /// <param name="isZALVORORelease2PaymentsEnabled">Whether the ZALVORO release 2 is enabled.</param>
        /// <returns>The debt payment details.</returns>
        public static DebtRepaymentProjection CreateDebtPaymentDetails(IDebtIdentifier selectedDebt, IEnumerable<IDebtIdentifier> debts, decimal hardshipPayment, bool isZALVORORelease2PaymentsEnabled)
        {
            // The total and the count come from the whole list. Each call therefore enumerates the
            // debts again, once per selected debt.
            var totalDebt = debts.Sum(x => x.GetAmountOwing);
            var unsecuredDebtCount = debts.Count();
            // This is the selected debt's share of the total amount owing. It is converted from
            // double to decimal.
            var debtPercentage = (decimal)UserDebtExtensions.DebtPercentage(totalDebt, selectedDebt.GetAmountOwing);
            var expectedOfferAmount = CalculateExpectedOffer(hardshipPayment, debtPercentage, unsecuredDebtCount, isZALVORORelease2PaymentsEnabled);
            var proposalOfferDeviation = CalculateProposalOfferDeviation(expectedOfferAmount);
            return new DebtRepaymentProjection(selectedDebt) { ExpectedOfferAmount = expectedOfferAmount, ProposalOfferDeviation = proposalOfferDeviation };
        }

        /// <summary>
        /// Calculates the creditor proposal deviations for all debts.
        /// </summary>
        /// <param name="debts">The list of all unsecured debts.</param>
        /// <param name="hardshipPayment">The personal surplus after expenses.</param>
        /// <param name="isZALVORORelease2PaymentsEnabled">Whether the ZALVORO release 2 is enabled.</param>
        /// <returns>The list of creditor proposal deviations.</returns>
        public static IEnumerable<DebtRepaymentProjection> CalculateCreditorProposalDeviations(IEnumerable<IDebtIdentifier> debts, decimal hardshipPayment, bool isZALVORORelease2PaymentsEnabled)
        {
            // Evaluation is deferred. Every enumeration runs the projections again, and the two
            // totals in CalculateProposalOffers each enumerate this sequence once more.
            return debts.Select(debt => CreateDebtPaymentDetails(debt, debts, hardshipPayment, isZALVORORelease2PaymentsEnabled));
        }

        /// <summary>
        /// Calculates the total deficit from the creditor proposal deviations.
        /// </summary>
        /// <param name="creditorProposalDeviations">The list of creditor proposal deviations.</param>
        /// <returns>The total deficit.</returns>
        public static decimal CalculateTotalDeficit(IEnumerable<DebtRepaymentProjection> creditorProposalDeviations)
        {
            // This is the total amount by which offers fall short of the 10.00 minimum, expressed
            // as a positive number.
            return creditorProposalDeviations
                .Where(detail => detail.ProposalOfferDeviation < 0)
                .Sum(detail => Math.Abs(detail.ProposalOfferDeviation));
        }

        /// <summary>
        /// Calculates the total surplus from the creditor proposal deviations.
        /// </summary>
        /// <param name="creditorProposalDeviations">The list of creditor proposal deviations.</param>
        /// <returns>The total surplus.</returns>
        public static decimal CalculateTotalSurplus(IEnumerable<DebtRepaymentProjection> creditorProposalDeviations)
        {
            // This is the total amount above the 10.00 minimum. Offers at exactly 10.00 count
            // toward neither total.
            return creditorProposalDeviations
                .Where(detail => detail.ProposalOfferDeviation > 0)
                .Sum(detail => detail.ProposalOfferDeviation);
        }

        /// <summary>
        /// Calculates the reduction amount based on the proposal minimum surplus, total deficit, and total surplus.
        /// </summary>
        /// <param name="proposalMinimumSurplus">The proposal minimum surplus.</param>
        /// <param name="totalDeficit">The total deficit.</param>
        /// <param name="totalSurplus">The total surplus.</param>
        /// <returns>The reduction amount.</returns>
        public static decimal CalculateReductionAmount(decimal proposalMinimumSurplus, decimal totalDeficit, decimal totalSurplus)
        {
            // The deficit is spread over the debts in surplus, in proportion to each one's
            // surplus. For example, with a deficit of 6, a total surplus of 30 and a debt surplus
            // of 10, the reduction is 2. A total surplus of zero would throw
            // DivideByZeroException. This only happens through CalculateProposalOfferReduction
            // when the debt's own deviation is above zero.
            return totalDeficit * proposalMinimumSurplus / totalSurplus;
        }

        /// <summary>
        /// Validates the selected debt against the list of unsecured debts.
        /// </summary>
        /// <param name="selectedDebt">The currently applicable debt.</param>
        /// <param name="unsecuredDebts">The list of all unsecured debts.</param>
        public static void ValidateSelectedDebt(IDebtIdentifier selectedDebt, IEnumerable<IDebtIdentifier> unsecuredDebts)
        {
            // Debts are matched by Id only.
            if (!unsecuredDebts.Any(x => x.Id == selectedDebt.Id))
            {
                throw new ArgumentException("selectedDebt provided does not match unsecured debts list");
            }
        }

        /// <summary>
        /// Calculates the proposal offer reduction for the selected debt.
        /// </summary>
        /// <param name="selectedDebt">The currently applicable debt.</param>
        /// <param name="totalDeficit">The total deficit.</param>
        /// <param name="totalSurplus">The total surplus.</param>
        /// <returns>The proposal offer reduction for the selected debt.</returns>
        public static decimal CalculateProposalOfferReduction(DebtRepaymentProjection selectedDebt, decimal totalDeficit, decimal totalSurplus)
        {
            // Debts at or below the minimum are never reduced. They are raised to 10.00 instead.
            if (selectedDebt.ProposalOfferDeviation <= 0)
            {
                return 0;
            }

            return CalculateReductionAmount(selectedDebt.ProposalOfferDeviation, totalDeficit, totalSurplus);
        }

        /// <summary>
        /// Calculates the proposal offer for a specific debt.
        /// </summary>
        /// <param name="selectedDebt">The currently applicable debt.</param>
        /// <param name="totalDeficit">The total deficit.</param>
        /// <param name="totalSurplus">The total surplus.</param>
        /// <returns>The proposal offer.</returns>
        public static CreditorRepaymentOffer CalculateProposalOffer(DebtRepaymentProjection selectedDebt, decimal totalDeficit, decimal totalSurplus)
        {
            // Offers of 10.00 or less are lifted to this floor. That cost is met by reducing the
            // offers that are in surplus.
            decimal offerAmount = ZALVOROConstants.MinimumCreditorOfferAmount; // Default minimum offer
            
            if (selectedDebt.ExpectedOfferAmount > ZALVOROConstants.MinimumCreditorOfferAmount)
            {
                var reductionAmount = CalculateProposalOfferReduction(selectedDebt, totalDeficit, totalSurplus);
                offerAmount = selectedDebt.ExpectedOfferAmount - reductionAmount;
            }

            // Both amounts come from the same value. OfferAmount is truncated to the cent and
            // ExpectedOfferAmount is rounded up, so ExpectedOfferAmount can be one cent higher.
            // Rebalancing uses that gap as the limit for each offer.
            return new CreditorRepaymentOffer(selectedDebt)
            {
                OfferAmount = offerAmount.RoundDownTo(0.01m),
                ExpectedOfferAmount = offerAmount.RoundUpTo(0.01m)
            };
        }

        /// <summary>
        /// Rebalances the proposal offers to match the available funds.
        /// </summary>
        /// <param name="hardshipPayment">The personal surplus after expenses.</param>
        /// <param name="creditorProposalOffers">The list of creditor proposal offers.</param>
        public static void RebalanceProposalOffers(decimal hardshipPayment, IEnumerable<CreditorRepaymentOffer> creditorProposalOffers)
        {
            // The offers are mutated in place. The caller must pass a materialised list, otherwise
            // the changes would be lost on the next enumeration.
            var totalOffers = creditorProposalOffers.Sum(x => x.OfferAmount);
            // This figure is positive when rounding has left funds unassigned and negative when
            // the offers add up to more than the funds.
            var remainingFunds = hardshipPayment - totalOffers;

            // The largest offers are adjusted first, so any leftover cents go to them.
            foreach (var offer in creditorProposalOffers.OrderByDescending(x => x.OfferAmount))
            {
                if (remainingFunds == 0)
                {
                    break;
                }

                var adjustedOfferAmount = offer.OfferAmount + remainingFunds;

                // An offer above the minimum can rise only up to its rounded-up expected amount.
                // Anything beyond that carries on to the next offer.
                if (offer.ExpectedOfferAmount > ZALVOROConstants.MinimumCreditorOfferAmount && adjustedOfferAmount > offer.ExpectedOfferAmount)
                {
                    remainingFunds = adjustedOfferAmount - offer.ExpectedOfferAmount;
                    adjustedOfferAmount -= remainingFunds;
                }
                else if (adjustedOfferAmount < ZALVOROConstants.MinimumCreditorOfferAmount)
                {
                    // No offer may drop below 10.00. The part of the shortfall that cannot be
                    // absorbed passes on, still negative, to the next offer.
                    remainingFunds = adjustedOfferAmount - ZALVOROConstants.MinimumCreditorOfferAmount;
                    adjustedOfferAmount -= remainingFunds;
                }
                else
                {
                    remainingFunds = 0;
                }

                offer.OfferAmount = adjustedOfferAmount;
            }

            // An exception is thrown if the remainder could not be absorbed by all the offers
            // together, for example when the offers are already at their limits.
            if (remainingFunds != 0)
            {
                throw new ReviveException("Error calculating creditor proposal offers");
            }
        }

        /// <summary>
        /// Calculates the proposal offers for all debts.
        /// </summary>
        /// <param name="unsecuredDebts">The list of all unsecured debts.</param>
        /// <param name="hardshipPayment">The personal surplus after expenses.</param>
        /// <param name="isZALVORORelease2PaymentsEnabled">Whether the ZALVORO release 2 is enabled.</param>
        /// <returns>The list of proposal offers.</returns>
        public static IEnumerable<CreditorRepaymentOffer> CalculateProposalOffers(IEnumerable<IDebtIdentifier> unsecuredDebts, decimal hardshipPayment, bool isZALVORORelease2PaymentsEnabled)
        {
            // During a payment pause every offer is 0. Rebalancing is skipped, so
            // ExpectedOfferAmount stays at its default.
            if (hardshipPayment.IsMoratorium(unsecuredDebts.Count(), isZALVORORelease2PaymentsEnabled))
            {
                return unsecuredDebts.Select(debt => new CreditorRepaymentOffer(debt) { OfferAmount = 0M });
            }

            var creditorProposalDeviations = CalculateCreditorProposalDeviations(unsecuredDebts, hardshipPayment, isZALVORORelease2PaymentsEnabled);

            var totalDeficit = CalculateTotalDeficit(creditorProposalDeviations);
            var totalSurplus = CalculateTotalSurplus(creditorProposalDeviations);

            // ToList is needed so that the rebalancing changes these same instances.
            var creditorProposalOffers = creditorProposalDeviations.Select(debt => CalculateProposalOffer(debt, totalDeficit, totalSurplus)).ToList();

            // This rebalances against the funds left after fees, not the raw payment, because fees
            // are not part of the offers.
            RebalanceProposalOffers(hardshipPayment.AvailableFunds(unsecuredDebts.Count(), isZALVORORelease2PaymentsEnabled), creditorProposalOffers);

            return creditorProposalOffers;
        }

        /// <summary>
        /// Gets the creditor proposal amount for a specific debt.
        /// </summary>
        /// <param name="selectedDebt">The currently applicable debt.</param>
        /// <param name="unsecuredDebts">The list of all unsecured debts.</param>
        /// <param name="hardshipPayment">The personal surplus after expenses.</param>
        /// <param name="isZALVORORelease2PaymentsEnabled">Whether the ZALVORO release 2 is enabled.</param>
        /// <returns>The creditor proposal amount.</returns>
        public static decimal GetCreditorProposalAmount(IDebtIdentifier selectedDebt, IEnumerable<IDebtIdentifier> unsecuredDebts, decimal hardshipPayment, bool isZALVORORelease2PaymentsEnabled)
        {
            // This check runs before any calculation. An unknown debt therefore fails with
            // ArgumentException instead of the InvalidOperationException below.
            ValidateSelectedDebt(selectedDebt, unsecuredDebts);

            var creditorProposalOffers = CalculateProposalOffers(unsecuredDebts, hardshipPayment, isZALVORORelease2PaymentsEnabled);

            var selectedDebtProposal = creditorProposalOffers.FirstOrDefault(x => x.Id == selectedDebt.Id);

            if (selectedDebtProposal == null)
            {
                throw new InvalidOperationException($"Unsecured debt (ID: {selectedDebt.Id}) does not exist.");
            }

            return selectedDebtProposal.OfferAmount;
        }

        /// <summary>
        /// Checks if Temporary Hardship Plan is available based on form control values.
        /// </summary>
        /// <param name="formData">The application form data.</param>
        /// <returns>True if ZALVORO is available, false otherwise.</returns>
        public static bool IsZALVOROAvailable(this AppFormDataModel formData)
        {
            // The plan is offered only for the STHA suggestion, and only when none of the
            // unsecured debts is a tax debt.
            if (formData.SelectedSuggestion == ReviveSuggestion.STHA)
            {
                return !formData.UnsecuredDebts.Any(x => x.NatureOfDebt == NatureOfDebt.TaxDebt);
            }

            return false;
        }

        /// <summary>
        /// Calculates the hardship payment from application form data.
        /// </summary>
        /// <param name="formData">The application form data.</param>
        /// <param name="frequency">The frequency to calculate for.</param>
        /// <returns>The hardship payment amount.</returns>
        public static decimal CalculateHardshipPayment(this AppFormDataModel formData, Frequency frequency = Frequency.M)
        {
            // The monthly surplus is by default converted from double and then rounded down to a
            // multiple of 5.
            return CalculateHardshipPayment((decimal)formData.AmountPerFrequencySurplusPersonalZALVORO(frequency));
        }

        /// <summary>
        /// Calculates the hardship affordable payment from application form data.
        /// </summary>
        /// <param name="formData">The application form data.</param>
        /// <param name="frequency">The frequency to calculate for.</param>
        /// <returns>The hardship affordable payment amount.</returns>
        public static decimal CalculateHardshipAffordablePayment(this AppFormDataModel formData, Frequency frequency = Frequency.M)
        {
            return formData.CalculateHardshipPayment(frequency);
        }

        /// <summary>
        /// Determines if the application form data represents a moratorium.
        /// </summary>
        /// <param name="formData">The application form data.</param>
        /// <param name="isZALVORORelease2PaymentsEnabled">Whether the ZALVORO release 2 is enabled.</param>
        /// <returns>True if it's a moratorium, false otherwise.</returns>
        public static bool IsMoratorium(this AppFormDataModel formData, bool isZALVORORelease2PaymentsEnabled)
        {
            return CalculateHardshipAffordablePayment(formData).IsMoratorium(formData.UnsecuredDebts.Count, isZALVORORelease2PaymentsEnabled);
        }

        /// <summary>
        /// Calculates the hardship payment from application form data with moratorium check.
        /// </summary>
        /// <param name="formData">The application form data.</param>
        /// <param name="isZALVORORelease2PaymentsEnabled">Whether the ZALVORO release 2 is enabled.</param>
        /// <param name="frequency">The frequency to calculate for.</param>
        /// <returns>The hardship payment amount (zero for moratorium).</returns>
        public static decimal CalculateHardshipPayment(this AppFormDataModel formData, bool isZALVORORelease2PaymentsEnabled, Frequency frequency = Frequency.M)
        {
            // This returns 0 rather than the computed payment whenever a payment pause applies.
            var hardshipPayment = formData.CalculateHardshipAffordablePayment(frequency);

            if (hardshipPayment.IsMoratorium(formData.UnsecuredDebts.Count, isZALVORORelease2PaymentsEnabled))
            {
                return 0;
            }
            
            return hardshipPayment;
        }

        /// <summary>
        /// Calculates the proposal offer for a specific unsecured debt.
        /// </summary>
        /// <param name="unsecuredDebt">The unsecured debt model.</param>
        /// <param name="formData">The application form data.</param>
        /// <param name="isZALVORORelease2PaymentsEnabled">Whether the ZALVORO release 2 is enabled.</param>
        /// <param name="frequency">The frequency to calculate for.</param>
        /// <returns>The proposal offer amount.</returns>
        public static decimal CalculateProposalOffer(this AppFormModels.UnsecuredDebtsModel unsecuredDebt, AppFormDataModel formData, bool isZALVORORelease2PaymentsEnabled, Frequency frequency = Frequency.M)
        {
            // This passes the payment before fees. Fees are taken off inside
            // CalculateProposalOffers.
            var hardshipPayment = CalculateHardshipAffordablePayment(formData, frequency);

            return GetCreditorProposalAmount(unsecuredDebt, formData.UnsecuredDebts, hardshipPayment, isZALVORORelease2PaymentsEnabled);
        }
    }
}
