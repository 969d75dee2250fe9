/*
 * Pins the temporary hardship plan arithmetic. A surplus becomes a payment rounded down to 5.
 * Per-debt fees decide whether a payment pause applies and what funds remain. The funds are then
 * shared by each debt's fraction of the total owed, with a 10.00 floor per offer, and offers are
 * rebalanced to meet a target total. The release2 flag adds a 2.20 fee per debt, so 100 leaves
 * 93.40 for three debts.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Exceptions;
using Prilaren.Abstractions.Extensions.ZALVORO;
using static Prilaren.Abstractions.Extensions.ZALVORO.TemporaryHardshipPlanCalcExtensions;

namespace Prilaren.Abstractions.Tests;

public class TemporaryHardshipPlanCalcTests
{
    // Owing 100, 300 and 600 of 1000: shares of 10%, 30% and 60%.
    static List<UnsecuredDebtsModel> Debts() => [new() { AmountOwing = 100 }, new() { AmountOwing = 300 }, new() { AmountOwing = 600 }];

    [Theory]
    [InlineData(123.40, 120)]
    [InlineData(-12, 0)]
    public void HardshipPaymentRoundsDownToFiveAndNeverGoesNegative(double surplus, double expected) =>
        Assert.Equal((decimal)expected, CalculateHardshipPayment((decimal)surplus));

    [Theory]
    [InlineData(35, true, true)]      // 3 debts need 3 x 12.20 = 36.60 with the fee
    [InlineData(36.60, true, false)]
    [InlineData(30, false, false)]    // 3 x 10.00 without the fee
    public void PaymentPauseWhenMinimumPlusFeesCannotBeCovered(double payment, bool release2, bool moratorium) =>
        Assert.Equal(moratorium, ((decimal)payment).IsMoratorium(3, release2));

    [Fact]
    public void FundsAfterFeesNeverGoNegative() => Assert.Equal(0m, 5m.AvailableFunds(3, true));

    [Fact]
    public void ProjectionIsShareOfFundsMeasuredFromMinimum()
    {
        var debts = Debts();
        // Deviation is the expected amount less the 10.00 minimum: 28.02 − 10 = 18.02.
        DebtRepaymentProjection projection = CreateDebtPaymentDetails(debts[1], debts, 100, true);
        Assert.Equal(debts[1].Id, projection.Id);
        Assert.Equal(28.02m, projection.ExpectedOfferAmount);     // 30% of 93.40
        Assert.Equal(18.02m, projection.ProposalOfferDeviation);
    }

    [Fact]
    public void OfferBelowMinimumIsLiftedToTenNotReduced()
    {
        // No surplus to divide by: a debt below the minimum must not reach the reduction.
        var offer = CalculateProposalOffer(new DebtRepaymentProjection { ExpectedOfferAmount = 8, ProposalOfferDeviation = -2 }, 2, 0);
        // Both the offer and its expected amount are raised to 10.
        Assert.Equal((10m, 10m), (offer.OfferAmount, offer.ExpectedOfferAmount));
    }

    [Fact]
    public void OffersShareFundsAfterFeesLeftoverCentToLargest()
    {
        // Expected 9.34, 28.02, 56.04; deficit 0.66 spread over surplus 64.06 gives 27.8343 and
        // 55.5657, truncated to 27.83 and 55.56 (sum 93.39); the leftover cent goes to the
        // largest offer, up to its rounded-up 55.57.
        var debts = Debts();
        var offers = CalculateProposalOffers(debts, 100, true).ToList();
        // The offers sum to 93.40, exactly the funds after fees.
        Assert.Equal([10.00m, 27.83m, 55.57m], offers.Select(o => o.OfferAmount));
        // The single-debt lookup returns that debt's offer from the same shared calculation.
        Assert.Equal(55.57m, GetCreditorProposalAmount(debts[2], debts, 100, true));
    }

    [Fact]
    public void EveryOfferIsZeroDuringAPaymentPause() =>
        Assert.All(CalculateProposalOffers(Debts(), 35, true), o => Assert.Equal(0m, o.OfferAmount));

    [Fact]
    public void RebalanceCarriesExcessPastLimitToNextOffer()
    {
        var a = new CreditorRepaymentOffer { OfferAmount = 20.00m, ExpectedOfferAmount = 20.01m };
        var b = new CreditorRepaymentOffer { OfferAmount = 15.00m, ExpectedOfferAmount = 15.01m };
        // The target is 0.02 above the 35.00 total. Offer b, first in the list, takes one cent up
        // to its expected 15.01, and the remaining cent passes to a.
        RebalanceProposalOffers(35.02m, [b, a]);
        Assert.Equal((20.01m, 15.01m), (a.OfferAmount, b.OfferAmount));
    }

    [Fact]
    public void RebalanceThrowsWhenOffersWouldDropBelowMinimum()
    {
        // 19 for two offers cannot keep both at 10.00.
        List<CreditorRepaymentOffer> offers = [new() { OfferAmount = 20, ExpectedOfferAmount = 20 }, new() { OfferAmount = 10, ExpectedOfferAmount = 10 }];
        Assert.Throws<ReviveException>(() => RebalanceProposalOffers(19, offers));
    }

    [Fact]
    public void ProposalForADebtOutsideTheListIsRejected() =>
        Assert.Throws<ArgumentException>(() => GetCreditorProposalAmount(new UnsecuredDebtsModel(), Debts(), 100, true));
}
