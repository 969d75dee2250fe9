/*
 * Protobuf container of numeric settings for solution calculations: a DA realisation charge, DA
 * and DS admin fees, and income, asset and debt thresholds, all doubles.
 */
namespace Prilaren.Abstractions.Dtos
{
	[ProtoContract]
	public class SolutionCalcConstants
	{
		[ProtoMember(1)]
		public double DARealisationCharge { get; set; }
		[ProtoMember(2)]
		public double DAAdminFee { get; set; }
		[ProtoMember(3)]
		public double DSAdminFee { get; set; }
		[ProtoMember(4)]
		public double IncomeThreshold { get; set; }
		[ProtoMember(5)]
		public double AssetThreshold { get; set; }
		[ProtoMember(6)]
		public double DebtThreshold { get; set; }
	}
}
