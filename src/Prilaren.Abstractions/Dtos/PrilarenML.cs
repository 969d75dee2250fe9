/*
 * Model input features derived from a debtor's payment summary, with a PredictionDto subtype that
 * adds the predicted label, probability and score.
 */
namespace Prilaren.Abstractions.Dtos
{
	#region Using Directives

	#endregion

	[ProtoContract]
    [ProtoInclude(100, typeof(PredictionDto))]
	public class PrilarenML
	{
		/// <summary>
		/// Label has no ProtoMember and is not serialized by protobuf.
		/// </summary>
		public bool Label { get; init; }

		[ProtoMember(1)]
		public float PercentageArrearsAmount { get; init; }

		[ProtoMember(2)]
		public float PercentageComplete { get; init; }

		[ProtoMember(3)]
		public float DebtPercent { get; init; }

		[ProtoMember(4)]
		public float PaymentFrequencyAmount { get; init; }

		[ProtoMember(5)]
		public float Term { get; init; }

		public PrilarenML()
		{
		}

		public PrilarenML(SummaryDto summary)
		{
			PercentageComplete = (float)summary.PercentagePaid;
			// Zero arrears short-circuits to 0; otherwise the value is arrears over original
			// total, e.g. 500 / 2000 gives 0.25.
			PercentageArrearsAmount = summary.ArrearsAmount == 0 ? 0 : (float)summary.ArrearsAmount / (float)summary.OriginalTotalDue;
			DebtPercent = (float)(summary.DebtPercent ?? 0);
			PaymentFrequencyAmount = (float)summary.PaymentFrequencyAmount;
			Term = summary.Term;
		}
	}

	[ProtoContract]
	public class PredictionDto : PrilarenML
	{
		[ProtoMember(1)]
		public bool PredictedLabel { get; init; }

		[ProtoMember(2)]
		public float Probability { get; init; }

		[ProtoMember(3)]
		public float Score { get; init; }
	}
}
