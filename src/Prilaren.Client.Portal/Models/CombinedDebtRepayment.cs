/*
 * Adds up the repayment totals of several secured debts, each taken at one starting frequency, and
 * exposes the sum as a single repeating payment. Setting a new Frequency recalculates Amount for
 * that frequency before the new frequency is stored.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;

namespace Prilaren.Client.Portal.Models;

public class CombinedDebtRepayment : IRepeatingPayment
{
    private Frequency _frequency;

    public CombinedDebtRepayment(IEnumerable<SecuredDebtsModel> debts, Frequency initialFrequency)
    {
        _frequency = initialFrequency;
        
        Amount = debts.Sum(r => r.RepaymentTotalByFrequency(initialFrequency));           
    }

    public double? Amount { get; set; }

    public Frequency Frequency
    {
        get => _frequency;
        set
        {
            // This runs while _frequency still holds the old frequency, so the conversion starts
            // from the current amount and period.
            Amount = this.AmountPerFrequency(value);
            _frequency = value;
        } 
    }
}
