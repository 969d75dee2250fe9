/*
 * Short debtor event codes; from ApplicationFormPage1 = 1 each member adds one, so
 * ProposalPackageSent is 11 and an inserted member shifts all later values.
 */
namespace Prilaren.Abstractions
{
    public enum ReviveDebtorEvents : short
    {
        None = 0,

        // form
        ApplicationFormPage1 = 1,
        ApplicationFormPage2,
        ApplicationFormPage3,
        ApplicationFormPage4,
        ApplicationFormPage5,
        ApplicationFormSubmitted,

        UploadDocumentsSubmitted,

        DirectDebitDetailsSubmitted,
        AnnatureEnvelopeSubmitted,
        ApplicationFeePaid,

        ProposalPackageSent
    }
}
