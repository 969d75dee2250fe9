/*
 * Converts repeating payments between frequencies through a yearly total. The amount is multiplied
 * by one frequency's underlying value, then the result is divided by another frequency's value.
 */
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;

namespace Prilaren.Abstractions.Extensions;

public static class RepeatingPaymentExtensions {
	extension(IRepeatingPayment payment) {
		// A null Amount counts as 0. For example, 100 at value 26 is 2600 a year, and at value 12
		// that shows as 216.67.
		public double AnnualTotal() => payment.Amount.GetValueOrDefault() * (sbyte)payment.Frequency;

		public double AmountPerFrequency(Frequency selectedFrequency) => payment.AnnualTotal() / (sbyte)selectedFrequency;
		public double AmountPerUserFrequency(AppFormDataModel formData) => payment.AmountPerFrequency(formData.UserFrequency);
	}

	extension(IEnumerable<IRepeatingPayment> payments) {
		public double AnnualTotal() => payments.Sum(x => x.AnnualTotal());

		public double AmountPerFrequency(Frequency selectedFrequency) => payments.AnnualTotal() / (sbyte)selectedFrequency;
	}
}
