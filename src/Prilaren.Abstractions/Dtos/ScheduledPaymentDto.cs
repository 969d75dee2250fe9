/*
 * Protobuf contract for one scheduled payment amount and date.
 */
namespace Prilaren.Abstractions.Dtos
{
	#region Using Directives

	using System;

	#endregion

	[ProtoContract]
	public class ScheduledPaymentDto
	{
		[ProtoMember(1)]
		public decimal PaymentAmount { get; init; }

		[ProtoMember(2)]
		public DateTime PaymentDate { get; set; }

		[ProtoMember(4)]
		public bool IsOneTimePayment { get; set; }

		/// <summary>
		/// IsNext has no ProtoMember and is not serialized.
		/// </summary>
		public bool IsNext { get; set; }
	}
}
