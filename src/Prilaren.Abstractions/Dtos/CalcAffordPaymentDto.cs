/*
 * Holds two doubles under protobuf tags 2 and 9, which must keep those numbers.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos
{
	[ProtoContract]
	public class CalcAffordPaymentDto
	{
		[ProtoMember(2)] public double ReasonableDMPPayment { get; set; }
		[ProtoMember(9)] public double LivingCostHem { get; set; }
	}
}
