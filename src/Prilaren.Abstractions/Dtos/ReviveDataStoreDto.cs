namespace Prilaren.Abstractions.Dtos
{
	#region Using Directives

	using Prilaren.Abstractions.AppFormModels;
	using Prilaren.Abstractions.Forms;
	using Prilaren.Abstractions.Web;

	#endregion

	/// <summary>
	/// Everything you need to know about debtor in one easy to
	/// manage class. This gets used everywhere you need it, but the
	/// really important bit is only the server has all the informaiton,
	/// hence some parts of this can be null.
	/// </summary>
	[ProtoContract]
	public class ReviveDataStoreDto
	{
		/// <summary>
		/// Tag groups (1 to 12, 50s, 60s, 100s, 200s, 300s, 500, 1000) are separate; any new tag
		/// must avoid all of them.
		/// </summary>
		[ProtoMember(500)]
		public ReviveFeatureFlag Features { get; set; }

		/// <summary>
		/// Pre-active only when the folder status says so, except that an STHA selection with an
		/// active ZALVORO counts as past that stage. Throws if FormData is null.
		/// </summary>
		public bool IsPreActive => CurrentFolderStatus.IsPreActive() && !(FormData.SelectedSolution == ReviveSuggestion.STHA && IsZALVOROActive);

		[ProtoMember(301)]
		public CredentialsSetup CredentialsSetup { get; set; }

		[ProtoMember(307)]
		public bool IsPhoneNumberConfirmed { get; set; }

		[ProtoMember(200)]
		public PreActiveTabs PreActiveTabNavigation { get; set; }

		[ProtoMember(202)]
		public ActiveTabs ActiveTabNavigation { get; set; }

		[ProtoMember(203)]
		public SubActiveTabs SubActiveTabNavigation { get; set; }

		[ProtoMember(300)]
		public List<ProgressModel> AppFormProgress { get; set; }

		[ProtoMember(1)]
		public ContactDto Contact { get; set; }

		[ProtoMember(2)]
		public SummaryDto Summary { get; set; }

		[ProtoMember(3)]
		public CreditorSummaryDto CreditorSummary { get; set; }

		[ProtoMember(4)]
		public HubSpotDetails HubSpotSummary { get; set; }

		[ProtoMember(5)]
		public List<TransactionDto> Transactions { get; set; }

		[ProtoMember(6)]
		public EziDebitSummaryDto EziDebitSummary { get; set; }

		[ProtoMember(7)]
		public AppFormDataModel FormData { get; set; }

		[ProtoMember(8)]
		public UploadCollectionDto UploadCollection { get; set; }

		[ProtoMember(9)]
		public GarraVio Tenant { get; set; }

		[ProtoMember(10)]
		public BankruptcyFormModel BankruptcyForm { get; set; }

		[ProtoMember(11)]
		public FileCategoryCollectionDto Files { get; set; }

		[ProtoMember(12)]
		public List<EnvelopeDto> AnnatureEnvelopes { get; set; }

		[ProtoMember(100)]
		public DateTime? ComplianceReviewVerified { get; set; }

		[ProtoMember(101)]
		public DateTime? ComplianceReviewApproved { get; set; }

		[ProtoMember(50)]
		public bool AcceptedRAF { get; set; }

		[ProtoMember(51)]
		public bool AcceptedDisclaimer { get; set; }

		[ProtoMember(52)]
		public bool IdConsentGranted { get; set; }

		[ProtoMember(55)]
		public Forms.RapidIdStatus RapidIdStatus { get; set; }

		[ProtoMember(60)]
		public bool IsZALVOROActive { get; set; }

		[ProtoMember(61)]
		public Creditor.ZALVORO.PlanDto Plan { get; set; }

		[ProtoMember(62)]
		public List<Creditor.ZALVORO.ProposalDto> Proposals { get; set; }

		[ProtoMember(63)]
		public List<TransactionDto> ProposalPayments { get; set; }

		/// <summary>
		/// Not serialized; recomputed from the contact's folder statuses on every read, so a null
		/// Contact passes null into GetCurrentStatus.
		/// </summary>
		[JsonIgnore]
		[ProtoIgnore]
		public Progress CurrentFolderStatus => (Contact?.FolderStatuses).GetCurrentStatus();

		/// <summary>
		/// This is only populated when the debtor
		/// is logging into creditor portal, for the
		/// server to check they are authorised
		/// </summary>
		[ProtoMember(1000)]
		public CreditorLoginDataDto CP { get; set; }

		/// <summary>
		/// Do all the calculcations in the datastore
		/// </summary>
		public void DoAllCalculations()
		{
			// Assumes CreditorSummary, its Creditors list and Totals are all non-null; only called
			// after the null check below.
			void ClearCreditorBalances()
			{
				//Wipe the creditor balances
				foreach (var c in CreditorSummary.Creditors)
				{
					c.BalanceToBePaid = decimal.Zero;
				}

				CreditorSummary.Totals.BalanceToBePaid = decimal.Zero;
			}

            // Runs before the creditor null check, so a null Summary throws here regardless of
            // CreditorSummary.
            Summary.DoCalculations();

			if (CreditorSummary != null)
            {
                // Creditor totals depend on the tenant, so Tenant must be set before this call.
                CreditorSummary.DoAllCalculations(Tenant);

				var isFinalised = CurrentFolderStatus == Progress.Finalised;

				// Once finalised, balances are forced to zero and the plan is shown as fully paid,
				// overriding whatever the creditor calculation produced.
				if (isFinalised)
				{
					ClearCreditorBalances();

					Summary.PaymentsMade = Summary.OriginalTotalDue;
					// PercentagePaid is a fraction, so 1.0 means 100%.
					Summary.PercentagePaid = 1.0;
				}
			}
		}

        /// <summary>
        /// Resets to an empty state; Contact, Transactions, AppFormProgress and BankruptcyForm
        /// become null, while most summaries get fresh empty objects. Features, plans, proposals,
        /// compliance dates and consent flags are left untouched.
        /// </summary>
        public void Clear()
        {
            CredentialsSetup = CredentialsSetup.None;

			Contact = null;
			Summary = new SummaryDto();
			CreditorSummary = new();
			HubSpotSummary = new();
			Transactions = null;

			EziDebitSummary = new();

			FormData = new();

			AppFormProgress = null;

			BankruptcyForm = null;

			UploadCollection = new();

			Files = new();

			// Default tenant after clearing is IAS.
			Tenant = GarraVio.IAS;

            AcceptedRAF = false;

            AcceptedDisclaimer = false;
        }
	}
}
