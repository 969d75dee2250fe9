/*
 * Derives debt repayment figures through a monthly amount capped at what is owed, then scales it
 * to yearly and per-frequency totals. It also gives each debt's share of the total owed. The list
 * versions sum the single-debt results.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Prilaren.Abstractions.Forms;

namespace Prilaren.Abstractions.Extensions;

public static class UserDebtExtensions {
	extension(IUserDebt debt) {
		// The cap applies to the monthly figure before annualising. For example, 200 at value 26
		// is 433.33 a month, but with 300 owing it becomes 300, so 3600 a year.
		public double MonthlyRepaymentCappedAtAmountOwing() => Math.Min(debt.RepaymentAmount.GetValueOrDefault() * (sbyte)debt.RepaymentFrequency / 12.0, debt.AmountOwing.GetValueOrDefault());

		public double AnnualDebtRepayment() => debt.MonthlyRepaymentCappedAtAmountOwing() * 12.0;

		public double RepaymentTotalByFrequency(Frequency frequency) => debt.AnnualDebtRepayment() / (sbyte)frequency;
	}

	extension(IEnumerable<IUserDebt> debts) {
		public double AnnualDebtRepayment() => debts.Sum(x => x.AnnualDebtRepayment());

		public double RepaymentTotalByFrequency(Frequency frequency) => ApplicationFormCalcExtensions.TotalByFrequency(debts, x => x.AnnualDebtRepayment(), frequency);

		public double TotalAmountOwing() => debts.Sum(x => x.AmountOwing.GetValueOrDefault());
	}

	extension(double totalAmountOwing) {
		// Returns a fraction, not a percentage: 250 of 1000 gives 0.25. A zero total gives 1.0.
		public double DebtPercentage(double amountOwing) => totalAmountOwing != 0.0 ? amountOwing / totalAmountOwing : 1.0;
	}

	extension(IUserDebt debt) {
		public double DebtPercentage(double amountOwingTotal) => amountOwingTotal.DebtPercentage(debt.AmountOwing.GetValueOrDefault());

		public double DebtPercentage(IEnumerable<IUserDebt> debts) => debt.DebtPercentage(debts.TotalAmountOwing());
	}
}
