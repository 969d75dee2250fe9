/*
 * Groups a folder's debtor payments, creditor dividends, circumstances text and accounts for
 * protobuf transport. ClnFldId has no ProtoMember, so it isn't serialized.
 */
using Prilaren.Abstractions.Creditor;

namespace Prilaren.Abstractions.Dtos
{
    [ProtoContract]
    public class DebtorSummaryDto
    {
        public int ClnFldId { get; init; }
        
        [ProtoMember(1)]
        public List<TransactionDto> DebtorPayments { get; init; } = new();
        
        [ProtoMember(2)]
        public List<TransactionDto> CreditorDivs { get; init; } = new();

        [ProtoMember(3)]
        public string Circumstances { get; init; } = default!;

        [ProtoMember(6)]
        public List<AccountDto> Accounts { get; init; } = new();
    }
}
