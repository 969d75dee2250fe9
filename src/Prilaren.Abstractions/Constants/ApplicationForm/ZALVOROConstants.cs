/*
 * Fixed proposal settings: a term of 3 with frequency Frequency.M, a minimum creditor offer of
 * 10.00, a processing fee of 2.20 and a zero application fee.
 */
using Prilaren.Abstractions.Forms;

namespace Prilaren.Abstractions.Constants.ApplicationForm
{
    public static class ZALVOROConstants
    {
        public const int ProposalTerm = 3;
        public const Frequency ProposalFrequency = Frequency.M;

        public static readonly decimal MinimumCreditorOfferAmount = 10.00m;
        public static readonly decimal ProposalProcessingFee = 2.20m;
        public static readonly decimal ProposalApplicationFee = 0.00m;
    }
}
