/*
 * One stage in a debtor's progress, holding when it happened, its state and the stage itself;
 * SubtitleDescription picks a user-facing sentence from the state and stage.
 */
namespace Prilaren.Abstractions.Dtos
{
	#region Using Directives

	#endregion

	[ProtoContract]
	[DebuggerDisplay("{State.ToString().ToUpper()}:{Progress.ToString()} @ {When}")]
	public class StatusDto
	{
		[ProtoMember(1)]
		public DateTime? When { get; set; }

		[ProtoMember(3)]
		public State State { get; set; }

		[ProtoMember(4)]
		public Progress Progress { get; init; }

		/// <summary>
		/// Three tables keyed by stage, chosen by state: Past gives completion wording, Current
		/// gives action wording, and any other state falls through to the final table. Stages not
		/// listed yield "Pending.".
		/// </summary>
		public string SubtitleDescription()
		{
			//These are stage specific

			if (State == State.Past)
			{
				return Progress switch
				{
					Progress.Assessment => "Assessment Completed",
					Progress.ApplicationInProgress => "Application Submitted",
					Progress.UploadingDocuments => "Completed",
					Progress.AuthorizeConfirm => "Authority Provided",
					Progress.ComplianceReview => $"Our team have successfully reviewed of your application.",
					Progress.CreditorProposalSubmission => $"Your creditors have approved your proposal.",
					Progress.Active => $"Congratulations, you've taken back control!",
					_ => "Pending."
				};
			}
			
			if (State == State.Current)
			{
                return Progress switch
				{
					Progress.Assessment => "Please complete our quick Debt Assessment.",
					Progress.ApplicationInProgress => "Please complete our online Application Form.",
					Progress.UploadingDocuments => "Supporting documents provided. Please upload remaining documents.",
					Progress.AuthorizeConfirm => "Please sign your agreement and provide authorities.",
					Progress.ComplianceReview => $"Our team is currently reviewing your application.",
					Progress.CreditorProposalSubmission => $"Your proposal has been sent to your Creditors. Awaiting approval...",
					Progress.Active => $"You've taken back control!",
					_ => "Pending."
				};
			}

            // Any state other than Past or Current lands here. For example, Assessment reads
            // "Please complete our quick Debt Assessment.", the same wording as for the Current
            // state.
            return Progress switch
			{
				Progress.Assessment => "Please complete our quick Debt Assessment.",
				Progress.ApplicationInProgress => "Please complete our online Application Form.",
				Progress.UploadingDocuments => "Upload supporting documents for your circumstances.",
				Progress.AuthorizeConfirm => "Sign agreement and provide authorities.",
				Progress.ComplianceReview => $"Our team will review your application.",
				Progress.CreditorProposalSubmission => $"Your proposal will be sent to your creditors for approval.",
				Progress.Active => $"Take back control!",
				_ => "Pending."
			};
        }
    }
}
