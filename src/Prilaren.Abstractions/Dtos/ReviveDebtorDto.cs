/*
 * Debtor search result that extends the base contact with a folder summary, address, status, login
 * and SMS history, a prediction, arrears and balance figures, solution choices and compliance
 * dates. Its protobuf members use their own tag numbers, separate from those of the base class.
 */
namespace Prilaren.Abstractions.Dtos
{
	#region Using Directives

	#endregion

	/// <summary>
	/// When you want the "ok" details about the debtor
	/// Used for all Search::FullSearch results
	/// </summary>
	[ProtoContract]
	[DebuggerDisplay("{FullName()} : {Email}")]
	public class ReviveDebtorDto : ReviveContactDto
	{
		#region The Basics

		[ProtoMember(1)]
		public ClientFolderSummaryDto ClientFolderSummary { get; set; }

		[ProtoMember(2)]
		public string Address { get; init; }

		[ProtoMember(3)]
		public bool PhoneNumberConfirmed { get; set; }

		[ProtoMember(4)]
		public DateTime? VariationDate { get; init; }

		[ProtoMember(5)]
		public StatusLstId FolderStatus { get; init; }

		/// <summary>
		/// LoginStats and SMSResponses are left out of JSON output but are still serialized by
		/// protobuf.
		/// </summary>
		[ProtoMember(6)]
		[JsonIgnore]
		public EventStatDto LoginStats { get; set; } = new();

		[ProtoMember(7)]
		[JsonIgnore]
		public List<SMSResponseDto> SMSResponses { get; set; } = new();

		[ProtoMember(8)]
		public PredictionDto Prediction { get; set; } = new();

		[ProtoMember(10)]
		public string SharePointLink { get; set; }

		[ProtoMember(12)]
		public ReviveSuggestion Suggestion { get; init; }

		[ProtoMember(13)]
		public float ArrearsAmount { get; set; }

		[ProtoMember(14)]
		public float BalanceRemaining { get; set; }

		[ProtoMember(21)]
		public List<ReviveSuggestion> AvailableSolutions { get; set; } = new();

        #endregion

		/// <summary>
		/// ArrearsAndBalance, OriginalTotalDue and PaymentsMade have no ProtoMember, so they are
		/// not restored after a protobuf round trip.
		/// </summary>
		public SummaryQuery ArrearsAndBalance { get; init; }

		public decimal? OriginalTotalDue { get; set; }

		public decimal? PaymentsMade { get; set; }

		[ProtoMember(20)]
		public ReviveSuggestion? Solution { get; set; }

		[ProtoMember(25)]
		public bool PlanStartedVoting { get; set; }

		[ProtoMember(26)]
		public bool IsPaymentUserSetup { get; set; }

		[ProtoMember(1000)]
		public bool ValidCreditors { get; set; }

		[ProtoMember(1002)]
		public bool IsSelectedZALVORO { get; set; }

		[ProtoMember(1100)]
		public DateTime? DateComplianceVerified { get; set; }

		[ProtoMember(1101)]
		public DateTime? DateComplianceApproved { get; set; }

		/// <summary>
		/// Shallow copy: reference members such as Notes, SMSResponses, AvailableSolutions,
		/// Prediction and ClientFolderSummary are shared with the original, so mutating them
		/// through the copy affects both objects.
		/// </summary>
		public ReviveDebtorDto GetCopy()
		{
			return (ReviveDebtorDto)MemberwiseClone();
		}

    }
}
