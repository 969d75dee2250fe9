/*
 * Protobuf contract for a single payment amount and date, plus a debit summary object.
 */
namespace Prilaren.Abstractions.Dtos
{
	#region Using Directives

	#endregion

	[ProtoContract]
	public class SingleScheduledPaymentDto
	{
		[ProtoMember(1)]
		public decimal PaymentAmount { get; init; }

		[ProtoMember(2)]
		public DateTime PaymentDate { get; set; }

		[ProtoMember(3)]
		public EziDebitSummaryDto EziDebitSummary { get; set; }
	}
}
