using Prilaren.Abstractions.Extensions;
using Prilaren.Client.Services;

namespace Prilaren.Client.ViewModels;

/// <summary>
/// Works out how a different repayment changes the finish date, and the repayment a chosen finish
/// date needs, from the remaining balance and the payment frequency. Payments are counted from
/// today, one every frequency period.
/// </summary>
public class RepaymentCalculatorViewModel : BaseReviveViewModel
{
    private double? repaymentAmount;

    public RepaymentCalculatorViewModel(AllServices services) : base(services)
    {
        repaymentAmount = (double)Store.Summary.PaymentFrequencyAmount;
    }

    private double Balance => (double)Store.Summary.BalanceRemaining;

    private int DaysPerPayment => Store.Summary.PaymentFrequency.GetDayFrequency();

    /// <summary>
    /// From half the current payment up to the whole balance in one payment.
    /// </summary>
    public double SliderMin => Math.Round((double)Store.Summary.PaymentFrequencyAmount / 2, 2);
    public double SliderMax => Balance;

    /// <summary>
    /// The repayment; setting it moves the finish date.
    /// </summary>
    public double? RepaymentAmountAdjuster
    {
        get => repaymentAmount;
        set => repaymentAmount = value;
    }

    /// <summary>
    /// Payments left at the chosen repayment, rounded up; at least one.
    /// </summary>
    public int PaymentsLeft => repaymentAmount > 0 ? Math.Max(1, (int)Math.Ceiling(Balance / repaymentAmount.Value)) : 0;

    /// <summary>
    /// The date of the last payment at the chosen repayment; none without a repayment.
    /// </summary>
    public DateTime? RepaymentDateAdjuster => PaymentsLeft > 0 ? DateTime.Today.AddDays(PaymentsLeft * DaysPerPayment) : null;

    public DateTime? RepaymentMonth => RepaymentDateAdjuster;

    /// <summary>
    /// Sets the repayment that finishes the balance on the chosen date, rounded up to the cent. The
    /// date the current repayment gives (the picker reports it back) leaves the repayment as typed.
    /// </summary>
    public void ChangeCalendar(DateTime? date)
    {
        if (date is null || date.Value.Date == RepaymentDateAdjuster)
        {
            return;
        }
        int payments = Math.Max(1, (int)((date.Value.Date - DateTime.Today).TotalDays / DaysPerPayment));
        repaymentAmount = Math.Ceiling(Balance / payments * 100) / 100;
    }

    /// <summary>
    /// Payments from today up to the expected finish date, counting a part period as a payment.
    /// </summary>
    private int PaymentsToExpectedFinish => (int)Math.Ceiling((Store.Summary.DateToComplete.Date - DateTime.Today).TotalDays / DaysPerPayment);

    /// <summary>
    /// Whether the chosen repayment needs more payments than fit before the expected finish date.
    /// </summary>
    public bool Overdue => PaymentsLeft > PaymentsToExpectedFinish;

    /// <summary>
    /// How many payment periods the chosen repayment's finish lies from the expected finish date.
    /// </summary>
    public int RelativeFrequencyDistance => PaymentsLeft > 0 ? Math.Abs(PaymentsLeft - PaymentsToExpectedFinish) : 0;

    protected override Task Reload()
    {
        repaymentAmount = (double)Store.Summary.PaymentFrequencyAmount;
        return Task.CompletedTask;
    }
}
