// PropertyGenerator: ProtoContract

namespace Prilaren.Abstractions.Dtos
{
    /// <summary>
    /// Scheduled payments plus the customer status returned with them.
    /// </summary>
    [ProtoContract]
    public class EziDebitSummaryDto
    {
        [ProtoMember(1)]
        public List<ScheduledPaymentDto> ScheduledPayments { get; set; } = new();

        /// <summary>
        /// The status code we returned from the customer.
        /// </summary>
        [ProtoMember(2)]
        public CustomerStatusCode StatusCode { get; set; }
    }
}
