/*
 * Fixed labels and questions for the personal details step, from identity checks through
 * residence, employment and business structures, plus one builder for dependant age labels. All
 * values are compile-time constants, so referencing assemblies copy the text at build time and
 * must be rebuilt when it changes.
 */
using Prilaren.Abstractions.Web;

namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class YourDetailsContent
{
    /// <summary>
    /// These four address labels carry the same text as those in PropertiesOwnedContent and
    /// ApplicationFormContent but are separate constants.
    /// </summary>
    public const string AddressLine = "Address Line";
    public const string Suburb = "Suburb";
    public const string PostCode = "Post Code";
    public const string State = "State";

    public const string PropertyValue = "Property Value";
    public const string AssetValue = "Asset Value";

    public const string YourDetails = "Your Details";
    public const string FirstName = "First Name";
    public const string LastName = "Last Name";
    public const string Email = "Email";
    public const string Phone = "Phone";
    public const string DOB = "Date of Birth";

    public const string IdVerification = "ID Verification";
    public const string IdVerificationType = "Select an id verification method";

    /// <summary>
    /// PassportExpiryDate shows only "Expiry Date", without naming the document.
    /// </summary>
    public const string TravelDocumentNumber = "Travel Document Number";
    public const string PassportExpiryDate = "Expiry Date";

    public const string MiddleName = "Middle Name";

    public const string DriversLicenceState = "Driver's Licence State";
    public const string DriversLicenceNumber = "Driver's Licence Number";
    public const string DriversLicenceCardNumber = "Driver's Licence Card Number";

    public const string LivingArrangements = "Living Arrangements";
    public const string MaritalStatus = "Marital Status";

    /// <summary>
    /// The partner income label asks for a gross annual figure, while NetPay asks for the
    /// applicant's take-home pay, so the two are not on the same basis.
    /// </summary>
    public const string PartnerFirstName = "Partner's First Name";
    public const string PartnerLastName = "Partner's Last Name";
    public const string PartnerAnnualIncome = "Partner's Gross Annual Income";

    public const string NoOfDependants = "Number of Dependants";

    public const string CurrentResidence = "Current Residence";
    public const string Residency = "Residency Type";
    public const string DurationAtCurrentAddress = "Duration at Current Address";

    /// <summary>
    /// DateSold here has the same text as in ApplicationFormContent and PropertiesOwnedContent.
    /// </summary>
    public const string PreviousResidence = "Previous Residence";
    public const string IsPreviousAddress = "Do you have a previous address?";
    public const string OwnedPreviousProperty = "Did you own this property?";
    public const string SoldPreviousProperty = "Did you sell this property?";
    public const string DateSold = "Date Sold";

    public const string Employment = "Employment";
    public const string EmploymentStatus = "Employment Status";
    public const string EmployedAs = "Employed As";
    public const string Industry = "Industry";
    public const string LengthOfEmployment = "Years of Employment";
    public const string WeeklyWorkHours = "How many hours per week do you work?";
    public const string NetPay = "What is your usual take home pay?";
    public const string EmployerName = "Employer Name";
    public const string DurationOfUnemployment = "How long have you been Unemployed?";
    public const string DurationOfHomeDuties = "How long have you been doing Home Duties?";

    public const string BusinessDealings = "Business Dealings";
    public const string ABN = "Australian Business Number (ABN)";
    public const string BusinessDetails = "Business Details";
    public const string SelectedBusinessStructures = "Business Structure";

    /// <summary>
    /// SoleTrader, Partnership, Company and Trust hold the same text as the constants of those
    /// names in ApplicationFormContent.
    /// </summary>
    public const string SoleTrader = "Sole Trader";
    public const string Partnership = "Partnership";
    public const string BusinessName = "Business Name";
    public const string BusinessPartnerName = "Business Partner Name";
    public const string BusinessStartDate = "Started Operating";

    public const string Company = "Company";
    public const string ACN = "Australian Company Number (ACN)";
    public const string CompanyDetails = "Company Details";
    public const string CompanyName = "Company Name";
    public const string TradingName = "Trading Name";

    public const string Trust = "Trust";
    public const string TrustName = "Trust Name";
    public const string TrusteeNames = "Trustee Name(s)";
    public const string TrustDetails = "Trust Details";

    /// <summary>
    /// The two-year period is written into the question text itself and is not a separate value.
    /// </summary>
    public const string IsTransferredAssets = "Have you transferred any assets to the Trust in the last 2 years?";
    public const string TransferDetails = "Asset Transfer Details";
    public const string IsTrustMadeIncome = "Has the trust made an income or capital distribution in the last 2 years?";
    public const string TrustIncomeDetails = "Trust Distribution Details";
    public const string IsReceivingDistribution = "Did you receive a distribution?";

    public static string DependantAges(int number)
    {
        // Inserts the number as given, so 1 gives "Dependant 1 Age". Nothing here rejects zero or
        // negative numbers.
        return $"Dependant {number} Age";
    }
}
