/*
 * Contract for an amount that recurs at a Frequency; Amount is nullable, so a missing amount stays
 * distinct from zero.
 */
using Prilaren.Abstractions.Forms;

namespace Prilaren.Abstractions.Web;

public interface IRepeatingPayment
{
    double? Amount { get; set; }
    Frequency Frequency { get; set; }
}
