/*
 * Byte-based enums for creditor plans and proposals: account kinds, notification kinds, plan
 * events and statuses, vote responses, and the fields a proposal view can show. Plan events, plan
 * statuses and response types step by 10.
 */
namespace Prilaren.Abstractions.Creditor.ZALVORO;

public enum AccountType : byte
{
    None    = 0,
    Wallet  = 1,
    Bank    = 2,
    BPay    = 3,
    Cheque  = 4
}

public enum NotificationType : byte
{
    None                    = 0,
    NewProposal             = 1,
    ExportComplete          = 2,
    ApprovedProposal        = 3,
    RejectedProposal        = 4,
    VotingEnded             = 5,
    VotingEnding1Day        = 6,
    VotingEnding1Week       = 7,
    VotingEnding1Fortnight  = 8,
}

/// <summary>
/// Has no zero member, so default(PlanEvent), which is 0, matches no named event, and
/// Enum.IsDefined returns false for it.
/// </summary>
public enum PlanEvent : byte
{
    PlanCreated         = 10,
    PlanLodged          = 20,
    ProposalStatusChanged  = 30,
    PlanVotedOn         = 40,
    PlanActivated       = 50,
    PlanRejected        = 60,
    PlanCompleted       = 70
}

/// <summary>
/// NotAcceptedByCreditors (15) and NotAcceptedByDebtor (25) sit between the steps of 10, so each
/// sorts just after Pending and VotedOn respectively.
/// </summary>
public enum PlanStatus : byte
{
    None                = 0,
    Pending             = 10,
    NotAcceptedByCreditors   = 15,
    VotedOn             = 20,
    NotAcceptedByDebtor = 25,
    Active              = 30,
    Completed           = 40,
    Terminated          = 50
}

public enum ProposalResponseType : byte
{
    None            = 0,
    Accepted        = 10,
    Rejected        = 20,
    DidntVote       = 30,
    WrongCreditor   = 40,
    NotLegal        = 50,
    Postponed       = 60,
    RejectedWithCounterOffer = 70,
    IncorrectCustomer = 80
}

public enum ZALVOROField : byte
{
    None            = 0,
    FullName        = 1,
    Email           = 2,
    HardshipReasons = 3,
    Documents       = 4,
    CreditorName    = 5,
    UnsecuredDebt   = 6,
    OfferAmount     = 7,    
    Term            = 8,
    ResponseDeadline= 9,
    StartDate       = 10,
    DateActive      = 11,
    ExpectedEndDate = 12,
    VotingOutcome   = 13,
    VotingButton    = 14,
    PlanStatus      = 15,
    DateAccepted    = 16,
    DateRejected    = 17,
    AccountingDate  = 18,
    Account         = 19,
    AccountNo       = 20,
    Outcome         = 21,
    DebitAmount     = 22,
    CreditAmount    = 23,
    OfferPercentage = 24,
    VotingDate      = 25,
    // named by the creditor's proposals table
    LENDER_CASE_NUMBER = 26,
    PROPOSAL_CODE   = 27,
    TOTAL_POSITIVE_SURPLUS = 28,
    ADVISER_ADDITIONAL_BUFFER = 29,
    CREDITOR_PORTAL_STATUS = 30,
    NUMBER_OF_DEBTORS = 31,
}
