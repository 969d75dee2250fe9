// PropertyGenerator: ProtoContract

namespace Prilaren.Abstractions.Dtos
{
    /// <summary>
    /// Only Creditors is serialized. Totals is built only by DoAllCalculations, so a received
    /// summary has an empty Totals until that method runs.
    /// </summary>
    [ProtoContract]
    public class CreditorSummaryDto
    {
        [ProtoMember(1)]
        public List<CreditorDto> Creditors { get; set; } = new();

        public CreditorDto Totals { get; private set; } = new();

        public bool HasTempOrPending => Creditors.Any(x => x.HasTempOrPending);

        /// <summary>
        /// DoAllCalculations mutates every creditor in place, choosing per tenant which of
        /// PaymentsMade and BalanceToBePaid is derived. It then rebuilds Totals from the updated
        /// list.
        /// </summary>
        public void DoAllCalculations(GarraVio tenant)
        {
            const int wholeShare = 1;
            var sum = Creditors.Sum(x => x.OwedAfterDA);
            // A zero total becomes 1 so the divisions below cannot throw. With all debts at zero,
            // each creditor's share is 0/1 = 0 while Totals still reports 1.
            sum = sum == decimal.Zero ? decimal.One : sum;

            switch (tenant)
            {
                // Calculations
                // Debware are calculated from outside sources.
                case not GarraVio.DS:
                {
                    foreach (var creditor in Creditors)
                    {
                        // PaymentsMade is derived from the balance. For example, owed 1000 with
                        // balance 400 gives 600. Nothing clamps this value, so a balance above the
                        // owed amount gives a negative figure.
                        creditor.PaymentsMade = creditor.OwedAfterDA - creditor.BalanceToBePaid;
                        // Example: owed amounts of 300 and 100 give a sum of 400, so the shares
                        // are 0.75 and 0.25.
                        creditor.PercentageOfTotalDebt = creditor.OwedAfterDA / sum;
                        creditor.AccountNumber = creditor.AccountNumber.Censor(count: 4);
                    }

                    break;
                }
                case GarraVio.DS:
                {
                    foreach (var creditor in Creditors)
                    {
                        // The balance is derived from payments and floored at zero. Owed 500 with
                        // 200 paid gives 300. Owed 500 with 650 paid gives -150, which becomes 0.
                        creditor.BalanceToBePaid =
                            creditor.OwedAfterDA - creditor.PaymentsMade < decimal.Zero
                                ? decimal.Zero
                                : creditor.OwedAfterDA - creditor.PaymentsMade;
                        creditor.PercentageOfTotalDebt = creditor.OwedAfterDA / sum;
                        creditor.AccountNumber = creditor.AccountNumber.Censor(count: 4);
                    }

                    break;
                }
            }

            // Totals must be built after the loops, because it sums the values they just wrote.
            // Its share is fixed at 1 instead of summing the fractions, and its AccountNumber is
            // left null.
            Totals = new CreditorDto
            {
                CreditorName = "TOTAL",
                PercentageOfTotalDebt = wholeShare,
                OwedBeforeDA = Creditors.Sum(x => x.OwedBeforeDA),
                OwedAfterDA = Creditors.Sum(x => x.OwedAfterDA),
                PaymentsMade = Creditors.Sum(x => x.PaymentsMade),
                BalanceToBePaid = Creditors.Sum(x => x.BalanceToBePaid)
            };
        }
    }
}
