/*
 * Payment schedule record serialized by protobuf as fields one through five.
 */
namespace Prilaren.Abstractions.Dtos
{
	#region Using Directives

	#endregion

	[ProtoContract]
	public record PaymentScheduleDto
	{
		[ProtoMember(1)]
		public DateTime? DateFirstPayment { get; init; }

		[ProtoMember(2)]
		public int NumberOfPayments { get; init; }

		[ProtoMember(3)]
		public decimal? FreqPayment { get; init; }

		[ProtoMember(4)]
		public string Frequency { get; init; } = string.Empty;

		[ProtoMember(5)]
		public DateTime? DateLastPayment { get; set; }

		/// <summary>
		/// StepNo has no ProtoMember, so it is not carried across protobuf serialization.
		/// </summary>
		public int StepNo { get; set; }
	}
}
