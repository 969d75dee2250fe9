/*
 * Builds a summary of a payment arrangement for a given date from its headline totals and its list
 * of schedule steps. GetSummaryDetailsFinal walks the schedule once, setting each step's
 * DateLastPayment and summing what should have been paid by that date. It then derives balance,
 * percentage paid and arrears from PaymentsMade and TotalPayment. The DS tenant reports the
 * headline Frequency and FreqPayment. Any other tenant instead picks a current schedule step and
 * folds ArrearsAtVariation into arrears.
 */
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Forms;
using Jacko1394.Extensions;
using Jacko1394.Json;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using ProtoBuf;

namespace Prilaren.Abstractions;

public class SummaryQuery
{
    /// <summary>
    /// Returns null when a non-DS tenant has an empty schedule; in every other case each step's
    /// DateLastPayment is overwritten as a side effect.
    /// </summary>
    public SummaryDto GetSummaryDetailsFinal(DateTime now, GarraVio tenant, ILogger logger)
    {
        switch (tenant)
        {
        case GarraVio.DS:
            // Running total of what the schedule says is due by now; later compared with
            // PaymentsMade to give arrears.
            var totalCalculatedPayments = 0.0;
            foreach (var s in PaymentsSchedule)
            {
                if (s.Frequency == "M")
                {
                    // A step with no DateFirstPayment compares false here, so it adds nothing to
                    // the due total.
                    if (s.DateFirstPayment <= now)
                    {
                        // The start date counts as payment one: an age of 2 months gives min(3,
                        // NumberOfPayments) payments due.
                        var age = s.DateFirstPayment?.MonthDiffDelphi(now) ?? 0;
                        totalCalculatedPayments += Math.Min(age + 1, s.NumberOfPayments) * (double)(s.FreqPayment ?? 0);
                    }

                    s.DateLastPayment = s.DateFirstPayment?.AddMonths(s.NumberOfPayments - 1);
                    continue;
                }

                if (s.DateFirstPayment <= now)
                {
                    var daysSinceStarted = (now - (s.DateFirstPayment ?? now)).Days;

                    int paymentsMade;

                    // A non-positive day frequency makes every payment of a started step count as
                    // due at once.
                    var daysInFrequency = s.Frequency.GetDayFrequency();

                    if (daysInFrequency > 0)
                    {
                        // Integer division: with a 14-day frequency and 30 days elapsed, 30 / 14 +
                        // 1 = 3 payments are due, capped at NumberOfPayments.
                        paymentsMade = daysSinceStarted / s.Frequency.GetDayFrequency() + 1;

                        totalCalculatedPayments += Math.Min(paymentsMade, s.NumberOfPayments) * (double)(s.FreqPayment ?? 0);
                    }
                    else
                    {
                        totalCalculatedPayments += s.NumberOfPayments * (double)(s.FreqPayment ?? 0);
                    }
                }

                // Day-based steps end (NumberOfPayments - 1) frequency periods after they start.
                s.DateLastPayment = s.DateFirstPayment?.AddDays((s.NumberOfPayments - 1)
                    * s.Frequency.GetDayFrequency());
            }

            // May be negative when overpaid; the result clamps it to zero.
            var balanceRemainingNew = TotalPayment - PaymentsMade;
            // Casting the double due total to decimal throws OverflowException when it is out of
            // decimal range; that is logged and rethrown.
            try
            {
                // DebtPercent is held as a whole percentage and returned as a fraction rounded to
                // 4 places, so 12.5 becomes 0.125. Once DateToComplete has passed, frequency
                // reports W with a zero amount. Arrears are not clamped and go negative when
                // payments run ahead of the schedule.
                return new()
                {
                    AFSANumber = ITSAAssessmentNo,
                    DebtPercent = Math.Round(DebtPercent / 100, 4),
                    PaymentFrequency = DateToComplete > now
                        ? Frequency.ToFrequency(Forms.Frequency.None)
                        : Forms.Frequency.W,
                    PaymentFrequencyAmount = DateToComplete > now ? FreqPayment : 0M,
                    PaymentsMade = Math.Round(PaymentsMade, 4),
                    OriginalTotalDue = Math.Round(TotalPayment, 4),
                    DateFirstPayment = DateFirstPayment,
                    BalanceRemaining = Math.Round(balanceRemainingNew >= 0 ? balanceRemainingNew : 0, 4),
                    PercentagePaid = TotalPayment == 0 ? 0 : (double)(PaymentsMade / TotalPayment),
                    ArrearsAmount = Math.Round((decimal)totalCalculatedPayments - PaymentsMade, 4),
                    DateToComplete = DateToComplete,
                    PaymentSchedule = PaymentsSchedule,
                    Term = (DateToComplete - DateFirstPayment).Days
                };
            }
            catch (Exception e)
            {
                logger.LogError(e, "ArrearsBal calc overflow");
                throw;
            }
        default:
            DateTime? dateToComplete = null;

            var paymentsScheduleCount = PaymentsSchedule.Count;
            var totalCalculatedPayments2 = 0.0;
            foreach (var s in PaymentsSchedule)
            {
                if (s.Frequency != "M")
                {
                    var daysBetweenPayments = s.Frequency.GetDayFrequency();

                    if (s.DateFirstPayment <= now)
                    {
                        var daysSinceStarted = (now - (s.DateFirstPayment ?? now)).Days;

                        if (daysBetweenPayments > 0)
                        {
                            var paymentsMade = daysSinceStarted / daysBetweenPayments + 1;

                            // Unlike the DS branch, each instalment is rounded to 2 decimal places
                            // before multiplying.
                            totalCalculatedPayments2 += Math.Min(paymentsMade, s.NumberOfPayments)
                                                        * (double)Math.Round(s.FreqPayment ?? 0, 2);
                        }
                        else
                        {
                            totalCalculatedPayments2 += s.NumberOfPayments * (double)Math.Round(s.FreqPayment ?? 0, 2);
                        }
                    }

                    s.DateLastPayment =
                        s.DateFirstPayment?.AddDays((s.NumberOfPayments - 1) * s.Frequency.GetDayFrequency());
                }
                else
                {
                    if (s.DateFirstPayment <= now)
                    {
                        var age = s.DateFirstPayment?.MonthDiffDelphi(now) ?? 0;
                        totalCalculatedPayments2 += Math.Min(age + 1, s.NumberOfPayments)
                                                    * (double)Math.Round(s.FreqPayment ?? 0, 2);
                    }

                    // A single-payment monthly step ends on its start date; a missing start date
                    // makes the step end now.
                    if (s.NumberOfPayments == 1)
                    {
                        s.DateLastPayment = s.DateFirstPayment;
                    }
                    else
                    {
                        s.DateLastPayment = s.DateFirstPayment?.AddMonths(s.NumberOfPayments - 1) ?? now;
                    }
                }
            }

            // Fallback step when no rule below picks one; its null FreqPayment gives a zero amount
            // in the result.
            var currentStep = new PaymentScheduleDto();
            if (paymentsScheduleCount > 0)
            {
                // Rules in order: a step active at now (the last if several overlap), then a
                // choice made before anything starts, then one made after everything ends, then
                // the step after a gap.
                if (PaymentsSchedule.Any(x => x.DateFirstPayment <= now
                                              && now <= x.DateLastPayment))
                {
                    currentStep = PaymentsSchedule.Last(x => x.DateFirstPayment <= now
                                                    && now <= x.DateLastPayment);
                    // A one-off step that is current reports no recurring frequency or amount.
                    if (currentStep.NumberOfPayments == 1)
                        currentStep = currentStep with { FreqPayment = default, Frequency = string.Empty };
                }
                else if (PaymentsSchedule.All(x => x.DateFirstPayment > now))
                {
                    // Before the schedule starts, the first recurring step is reported. If every
                    // step is one-off, the earliest-starting step is used, and ordering by StepNo
                    // descending first makes MinBy keep the highest StepNo among steps sharing
                    // that date.
                    currentStep = PaymentsSchedule.Any(x => x.NumberOfPayments > 1)
                        ? PaymentsSchedule.First(x => x.NumberOfPayments > 1)
                        : PaymentsSchedule.OrderByDescending(x => x.StepNo).MinBy(x => x.DateFirstPayment)
                          ?? PaymentsSchedule.First();
                }
                else if (PaymentsSchedule.All(x => x.DateLastPayment < now))
                {
                    // After the schedule ends, a schedule made only of X or 1 frequency steps
                    // reports its last step; otherwise no frequency or amount is reported.
                    currentStep = PaymentsSchedule.All(x => x.Frequency == "X" || x.Frequency == "1")
                        ? PaymentsSchedule.Last()
                        : currentStep with { FreqPayment = default, Frequency = string.Empty };
                }
                else
                {
                    // Each step is compared with the one after it, so the loop stops one short of
                    // the end. The first gap where the previous step has ended and the next has
                    // not yet begun picks the next step. If no gap matches, currentStep stays empty.
                    for (var i = 0; i < paymentsScheduleCount - 1; i++)
                        if (PaymentsSchedule[i].DateLastPayment <= now && now <= PaymentsSchedule[i + 1].DateFirstPayment)
                        {
                            currentStep = PaymentsSchedule[i + 1];
                            break;
                        }
                }

                var balanceRemaining = TotalPayment - PaymentsMade;
                // The last listed step's end date is the completion date, and Term runs from the
                // headline DateFirstPayment to it.
                dateToComplete = PaymentsSchedule.Last().DateLastPayment ?? now;
                // arrears to be calculated
                decimal arrears;
                // Before any step has started, arrears come only from the variation figures, not
                // from the schedule total.
                if (PaymentsSchedule.All(x => x.DateFirstPayment > now))
                {
                    // When the first step has frequency X, AdditionalPayments is added to
                    // ArrearsAtVariation; otherwise PaymentsMade is subtracted.
                    if (PaymentsSchedule.First().Frequency == "X")
                    {
                        arrears = Math.Round(ArrearsAtVariation + AdditionalPayments, 4);
                    }
                    else
                    {
                        arrears = Math.Round(ArrearsAtVariation - PaymentsMade, 4);
                    }
                }
                else
                {
                    // Worked example: 900 due, 700 paid and 50 carried at variation give 900 - 700
                    // + 50 = 250 in arrears.
                    arrears = (decimal)Math.Round(totalCalculatedPayments2, 4) - PaymentsMade + ArrearsAtVariation;
                }

                // Unlike the DS result, DebtPercent is fixed at 0, OriginalTotalDue is not rounded
                // and PercentagePaid is capped at 1.
                return new()
                {
                    AFSANumber = ITSAAssessmentNo,
                    DebtPercent = 0,
                    PaymentFrequencyAmount = currentStep.FreqPayment ?? 0,
                    PaymentFrequency = currentStep.Frequency.ToFrequency(Forms.Frequency.None),
                    PaymentsMade = Math.Round(PaymentsMade, 4),
                    DateFirstPayment = DateFirstPayment,
                    OriginalTotalDue = TotalPayment,
                    BalanceRemaining = Math.Round(balanceRemaining >= 0 ? balanceRemaining : 0, 4),
                    PercentagePaid = TotalPayment == 0 ? 0 : (double)Math.Min(PaymentsMade / TotalPayment, 1),
                    ArrearsAmount = arrears,
                    DateToComplete = dateToComplete.Value,
                    PaymentSchedule = PaymentsSchedule,
                    Term = (dateToComplete - DateFirstPayment)?.Days ?? 0
                };
            }

            // Reached only when the schedule is empty, leading to the null return.
            break;
        }

        return null;
    }

    public string ITSAAssessmentNo { get; init; }

    /// <summary>
    /// Read only by the DS branch, with None as the fallback if it does not convert.
    /// </summary>
    public string Frequency { get; init; } = "W";

    public int ClnFldId { get; init; }
    public double DebtPercent { get; init; }
    public decimal FreqPayment { get; init; }
    public decimal TotalPayment { get; init; }
    public DateTime DateFirstPayment { get; init; }
    public DateTime DateToComplete { get; init; }
    public decimal PaymentsMade { get; init; }

    public decimal AdditionalPayments { get; init; }

    /// <summary>
    /// Added into arrears by the non-DS branch only.
    /// </summary>
    public decimal ArrearsAtVariation { get; init; }

    /// <summary>
    /// The non-DS branch relies on stored order: First, Last and the gap search compare
    /// neighbouring entries as listed.
    /// </summary>
    public List<PaymentScheduleDto> PaymentsSchedule { get; init; } = [];
}
