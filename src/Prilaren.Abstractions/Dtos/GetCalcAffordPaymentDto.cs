// PropertyGenerator: ProtoContract

namespace Prilaren.Abstractions.Dtos
{
    /// <summary>
    /// Inputs for an affordable-payment calculation, mixing income, expenses, household facts and
    /// unsecured debt totals.
    /// </summary>
    [ProtoContract]
    public class GetCalcAffordPaymentDto
    {
        /// <summary>
        /// UnsecuredDebtsTotal is the only member with a setter, so it can be changed after
        /// construction. All the others are init-only.
        /// </summary>
        [ProtoMember(1)]
        public double UnsecuredDebtsTotal { get; set; }

        /// <summary>
        /// As a byte, this count ranges from 0 to 255.
        /// </summary>
        [ProtoMember(2)]
        public byte NoOfUnsecuredCreditors { get; init; }

        /// <summary>
        /// Frequency is free text rather than an enum, and nothing here checks its value.
        /// </summary>
        [ProtoMember(3)]
        public string Frequency { get; init; } = default!;

        [ProtoMember(4)]
        public double IncomeTotal { get; init; }

        [ProtoMember(5)]
        public double AccomExpenses { get; init; }

        [ProtoMember(6)]
        public double SecLoanRepayment { get; init; }

        [ProtoMember(7)]
        public bool IsHomeOwner { get; init; }

        [ProtoMember(8)]
        public string PostCode { get; init; } = default!;

        [ProtoMember(9)]
        public bool IsCouple { get; init; }

        [ProtoMember(10)]
        public int NoOfDependants { get; init; }
    }
}
