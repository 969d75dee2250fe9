/*
 * Byte enum of application progress stages with explicit values, so members are listed out of
 * numeric order while keeping their stored numbers.
 */
using System;

namespace Prilaren.Abstractions
{
    public enum Progress : byte
    { // app progress
        Assessment = 0,
        ApplicationInProgress = 1,
        /// <summary>
        /// Declared third but stored as 7, so sorting by value does not follow this list;
        /// AuthorizeConfirm (8) and NotStarted (9) are similar.
        /// </summary>
        BankruptcyExtraDetails = 7,
        UploadingDocuments = 2,
        AuthorizeConfirm = 8,
        ComplianceReview = 3,
        CreditorProposalSubmission = 4,
        Active = 5,
        Finalised = 6,
        NotStarted = 9,
        AppFormConvertPDF = 10,
        Payment = 11,
        ReviewEmail = 12,
        UserAccepted = 13,
        AdminLoggedIn = 14,
        OnlineFormComplete = 15,
        OnlineFormSubmit = 16,
        TemporaryHardshipPlan = 17,
        ConditionalAgreement = 21,
        // named by the progress tracker and the upload page
        ApplicationSent = 22,
        Withdrawn = 23,
        Enquiry = 24,
        ThirdPartyRequest = 25,
        Email = 26
    }
}
