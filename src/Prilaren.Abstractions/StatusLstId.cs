/*
 * Int enum of status list ids; the numeric suffix in a name is not its value, so Created10 is
 * stored as 21 and ApplicationSubmitted12 as 2. No two members share a value, so a stored number
 * converts back to one name.
 */
using System;

namespace Prilaren.Abstractions
{
    public enum StatusLstId
    {
        Created10 = 21,

        AccountSecured11 = 1,
        ApplicationSubmitted12 = 2,
        BankruptcySubmitted1201 = 63,

        UploadedDocuments13 = 52,

        /// <summary>
        /// Obsolete only warns where the member is used in code; value 53 still converts, so stored
        /// rows holding it still map here.
        /// </summary>
        [Obsolete("ZALVORO goes to ComplianceReview14 once signed on UploadedDocuments13. DA shows 13+14 the same to the customer.")]
        AuthorizationConfirm131 = 53,

        ComplianceReview14 = 64,

        BankruptcyComplete31 = 7,

        ApplicationPackSent413 = 11,
        AppLodgedWithAFSA421 = 13,
        AppLodgedAssNoAdvised422 = 14,
        ApplicationVotingAccepted431 = 16,
        ApplicationApprovalComplete4311 = 28,
        ApplicationVotingRejected432 = 17,
        ApplicationRejectionComplete4321 = 29,
        DAActive441 = 18,
        DAComplete442 = 19,
        DATerminated443 = 20,
        TerminatedBeforeActive490 = 30,

        IAApplicationPreparationSendPackComplete51 = 35,
        IAApplicationProcessingComplete52 = 38,
        IANegotiationSentToCreditorsComplete531 = 40,
        IANegotiationWithCreditorsComplete532 = 41,
        IANegotiationCalculationsComplete533 = 42,
        IANegotiationFinalizedComplete534 = 43,
        IAActive551 = 44,
        IATerminated558 = 51,
        IACompleted559 = 45,
        IATerminatedBeforeActive590 = 46,

        /// <summary>
        /// Pending, 65, and ZALVOROVotingBalanceRemaining, 66, carry no numeric suffix, unlike most
        /// members around them.
        /// </summary>
        Pending = 65,
        ZALVOROCreditorsVoting631 = 54,
        ZALVOROVotingBalanceRemaining = 66,

        [Obsolete("Unused duplicate of an existing ZALVORO folder status")]
        ZALVOROCreditorsAccepted6321 = 61,
        ZALVOROCreditorsRejected6322 = 58,

        ZALVOROAwaitingApproval633 = 59,
        ZALVOROCustomerApproved6331 = 62,
        ZALVOROCustomerDidntApprove6332 = 60,

        ZALVOROActive641 = 55,
        ZALVOROCompleted642 = 56,
        ZALVOROTerminated643 = 57,
        /// <summary>
        /// The 999 suffix does not mean value 999; the stored value is 50.
        /// </summary>
        ReadyToBeDeleted999 = 50,

        // named by the admin lists' status chips and SMS page
        DocumentsSent = 67,
        /// <summary>
        /// From DocumentsSent at 67 through WithDraw at 75, values run consecutively with no name
        /// suffix.
        /// </summary>
        DocumentsSigned = 68,
        FOS_ARR = 69,

        // named by the admin hardship plan page's status filter
        DocumentsReceived = 70,
        Sent = 71,
        Plan = 72,
        Accepted = 73,
        OutOfLimits = 74,
        WithDraw = 75
    }
}
