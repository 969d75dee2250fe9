/*
 * Labels for the bankruptcy form in one static class, grouped by section: usually a heading, then
 * a question, then labels for the details of each entry. A block of generic labels at the top,
 * FirstName to Address, is shared, and many later constants are defined as one of them rather than
 * as a literal, so they always carry the same text. Every value is const, fixed at compile time
 * and copied into the code that reads it, so assemblies that use it see a change only after a
 * rebuild.
 */
namespace Prilaren.Abstractions.Content.BankruptcyForm;

public static class BankruptcyFormContent
{
    public const string AdditionalQuestions = "Additional Questions";

    /// <summary>
    /// Constants below that are set to these names follow any change here, while literals that only
    /// happen to have the same text do not.
    /// </summary>
    public const string FirstName = "First Name";
    public const string LastName = "Last Name";
    public const string Email = "Email";
    public const string Phone = "Phone";
    public const string AddressLine = "Address Line";
    public const string Suburb = "Suburb";
    public const string PostCode = "Post Code";
    public const string State = "State";
    public const string BusinessName = "Business Name";
    public const string ContactPerson = "Contact Person";
    public const string Amount = "Amount";
    public const string Date = "Date";
    public const string Address = "Address";

    /// <summary>
    /// The emergency contact labels repeat the texts of the shared labels as their own literals.
    /// Editing FirstName, Email, AddressLine and the rest therefore leaves this section unchanged,
    /// unlike the accountant and solicitor sections below.
    /// </summary>
    public const string EmergencyContact = "Emergency Contact";
    public const string EmergencyContactFirstName = "First Name";
    public const string EmergencyContactLastName = "Last Name";
    public const string EmergencyContactEmail = "Email";
    public const string EmergencyContactPhone = "Phone";
    public const string EmergencyContactRelation = "Relationship to you";
    public const string EmergencyContactAddressLine = "Address Line";
    public const string EmergencyContactSuburb = "Suburb";
    public const string EmergencyContactPostCode = "Post Code";
    public const string EmergencyContactState = "State";

    public const string AccountantInformation = "Accountant Information";
    public const string HasAccountant = "Do you have an Accountant?";
    /// <summary>
    /// Each label after the question is an alias. AccountantFirmName reads "Business Name" from
    /// BusinessName, and so on down to AccountantState, which reads "State".
    /// </summary>
    public const string AccountantFirmName = BusinessName;
    public const string AccountantContactPerson = ContactPerson;
    public const string AccountantEmail = Email;
    public const string AccountantPhone = Phone;
    public const string AccountantAddressLine = AddressLine;
    public const string AccountantSuburb = Suburb;
    public const string AccountantPostCode = PostCode;
    public const string AccountantState = State;

    public const string SolicitorInformation = "Solicitor Information";
    public const string HasSolicitor = "Do you have a Solicitor?";
    public const string SolicitorFirmName = BusinessName;
    public const string SolicitorContactPerson = ContactPerson;
    public const string SolicitorPhone = Phone;
    public const string SolicitorAddressLine = AddressLine;
    public const string SolicitorSuburb = Suburb;
    public const string SolicitorPostCode = PostCode;
    public const string SolicitorState = State;

    public const string ChildSupport = "Child Support";
    public const string ReceivingChildSupport = "Do you expect to receive any child support?";
    public const string ChildSupportReceived = "Child Support Received";
    public const string ChildSupportReceivedName = "From";
    /// <summary>
    /// Amount is aliased across the form, by child support, insurance, super, tax refund, money
    /// owed, estate, gifted, held and contributed assets, and creditor payments. Changing Amount's
    /// text retitles all of them at once.
    /// </summary>
    public const string ChildSupportReceivedAmount = Amount;
    public const string ChildSupportReceivedFrequency = "Frequency";
    
    public const string PayingChildSupport = "Do you expect to pay any child support?";
    public const string ChildSupportToPay = "Child Support To Pay";
    public const string ChildSupportToPayName = "To";
    public const string ChildSupportToPayAmount = Amount;
    /// <summary>
    /// An alias of an alias: its text is "Frequency" through ChildSupportReceivedFrequency, so
    /// changing that one literal changes both frequency labels.
    /// </summary>
    public const string ChildSupportToPayFrequency = ChildSupportReceivedFrequency;

    public const string FamilyLawProceedings = "Family Law Proceedings";
    public const string IsFamilyLawProceedings = "Are you involved in any family law, property or spousal maintenance orders/agreement?";
    public const string FamilyLawProceedingName = "Proceeding";
    /// <summary>
    /// Date is shared in the same way by the family law, lump sum, super payout and gifted asset
    /// date labels.
    /// </summary>
    public const string FamilyLawProceedingDate = Date;

    public const string LegalActions = "Legal Actions";
    public const string IsLegalActions = "Are you involved in any legal actions with creditors?";
    public const string LegalActionsCreditors = "Creditors";
    public const string LegalActionsCreditorName = "Name";

    public const string UnderInvestigation = "Are you under any investigation regarding proceeds of crime?";

    public const string LifeInsurance = "Insurance";
    public const string HasLifeInsurance = "Do you have life insurance outside of your Superannuation?";
    public const string LifeInsuranceName = "Name of Fund";
    /// <summary>
    /// Shows "Amount" through the Amount alias, not a text of its own.
    /// </summary>
    public const string LifeInsuranceRate = Amount;
    
    public const string HasPrivateInsurance = "Do you have any Private Health Insurance?";

    public const string SalarySacrifice = "Salary Sacrifice";
    public const string IsSacrificeArrangement = "Is your salary now or in last 2 years, subject to a salary sacrifice arrangement?";
    /// <summary>
    /// A separate literal from OtherBenefitDetails, although both read "Details", so one can change
    /// without the other.
    /// </summary>
    public const string SacrificeArrangementDetails = "Details";

    public const string Superannuation = "Superannuation";
    public const string IsSuperFund = "Do you have a super fund?";
    
    public const string SuperFunds = "Super Funds";
    public const string SuperFundName = "Super Fund Name";
    public const string SuperFundBalance = "Current Super Balance";
    public const string SuperFundAmount = "Amount Paid per week by Employer";

    public const string HasSuperFundContributors = "Has anyone made any super contributions on your behalf?";
    public const string SuperFundContributors = "Super Fund Contributors";
    public const string SuperFundContributorName = "Who";
    public const string SuperFundContributorAmount = Amount;

    public const string HasLumpSumContribution = "Have you made a lump sum contribution to super in the last 5 years?";
    public const string LumpSumSuperContributions = "Lump Sum Super Contributions";
    public const string LumpSumSuperContributionAmount = Amount;
    public const string LumpSumSuperContributionDate = Date;

    public const string HasSuperPayout = "Have you received any super payout in last 5 years?";
    public const string SuperPayouts = "Super Payouts";
    public const string SuperPayoutAmount = Amount;
    public const string SuperPayoutDescription = "How was it spent?";
    public const string SuperPayoutDate = Date;

    public const string ExpectSuperPayout = "Do you expect any super payout in next 3 years?";

    public const string OtherBenefit = "Any Other Benefit";
    public const string IsOtherBenefit = "Are you or any member of your family provided with any benefits from another person? (Rent, Car, etc)";
    public const string OtherBenefitDetails = "Details";

    /// <summary>
    /// The bank account labels are all literals, and none of them aliases a shared label.
    /// </summary>
    public const string BankAccounts = "All Open Bank Accounts";
    public const string BankAccountName = "Bank Name";
    public const string BankAccountType = "Account Type";
    public const string BankAccountBSB = "BSB";
    public const string BankAccountNumber = "Account Number";
    public const string BankAccountBalance = "Current Balance";
    public const string BankAccountIsJoint = "Joint Account";
    public const string BankAccountJointEntity = "Name of Joint Entity";

    public const string AssetsAndInterests = "Assets & Interests";
    public const string HasReceivedTaxRefund = "Do you expect to receive a tax refund?";
    public const string TaxRefundAmount = Amount;

    public const string OwedMoney = "Does anyone owe you any money?";
    public const string MoneyOwed = "Money Owed";
    public const string MoneyOwedAmount = Amount;
    public const string MoneyOwedName = "Name";
    /// <summary>
    /// The money owed address reuses the four shared address labels, like the business, company,
    /// trust and contributed asset addresses.
    /// </summary>
    public const string MoneyOwedAddressLine = AddressLine;
    public const string MoneyOwedSuburb = Suburb;
    public const string MoneyOwedPostCode = PostCode;
    public const string MoneyOwedState = State;

    public const string IsDeceasedEstate = "Do you have an interest in any deceased estate at present?";
    public const string DeceasedEstateAmount = Amount;

    public const string HasGiftedAssets = "Have you sold, transferred or gifted any assets in the past 5 years to any person";
    public const string GiftedAssets = "Sold, Transferred or Gifted Assets";
    public const string GiftedAssetAmount = Amount;
    public const string GiftedAssetDescription = "Asset";
    public const string GiftedAssetName = "Recipient";
    public const string GiftedAssetDate = Date;

    public const string IsAssetsHeldByOther = "Do you have any assets that are held by others?";
    public const string AssetsHeldByOthers = "Assets Held By Others";
    public const string AssetsHeldByOtherAmount = Amount;
    /// <summary>
    /// Aliases GiftedAssetDescription, so it shows "Asset" and follows any change to that label.
    /// </summary>
    public const string AssetsHeldByOtherDescription = GiftedAssetDescription;

    public const string HasContributedAssets = "Have you contributed towards any assets owned by others in past 5 years?";
    public const string ContributedAssets = "Contributed Assets";
    public const string ContributedAssetName = "Name";
    public const string ContributedAssetAmount = Amount;
    public const string ContributedAssetDescription = "Asset Details";
    public const string ContributedAssetAddressLine = AddressLine;
    public const string ContributedAssetSuburb = Suburb;
    public const string ContributedAssetPostCode = PostCode;
    public const string ContributedAssetState = State;

    public const string IsCreditorPayments = "Have you paid more than $1,000 to any creditor in the past year over and above normal repayments?";
    public const string CreditorPayments = "Creditor Payments";
    public const string CreditorPaymentAmount = Amount;
    public const string CreditorPaymentName = "Creditor Name";

    public const string IsBusiness = "Have you operated a business in the past 5 years?";
    public const string Businesses = "Businesses";
    /// <summary>
    /// BusinessDescription's text is "Trading Name". CompanyDescription aliases it below.
    /// </summary>
    public const string BusinessDescription = "Trading Name";
    public const string BusinessABN = "ABN";
    public const string BusinessActivity = "Business Activity";
    public const string BusinessDateStartedOperating = "Date Started Operating";
    public const string BusinessAnnualTurnover = "Annual Turnover";
    public const string BusinessAddressLine = AddressLine;
    public const string BusinessSuburb = Suburb;
    public const string BusinessPostCode = PostCode;
    public const string BusinessState = State;
    public const string BusinessHasCeasedOperating = "Has the Business Ceased Operating?";
    public const string BusinessDateCeasedOperating = "Date Ceased Operating";

    public const string IsCompany = "Have you been a director or had management role in a company any time in the last 5 years?";
    public const string Companies = "Companies";
    public const string CompanyName = "Company Name";
    /// <summary>
    /// CompanyDescription and CompanyABN alias the business labels, so company and business entries
    /// share "Trading Name" and "ABN". The company's activity, start and cease labels are their own
    /// texts and use "Trading" wording.
    /// </summary>
    public const string CompanyDescription = BusinessDescription;
    public const string CompanyABN = BusinessABN;
    public const string CompanyActivity = "Company Activity";
    /// <summary>
    /// The text here is "Assets &amp; Liabilities", not the "Annual Turnover" text of
    /// BusinessAnnualTurnover, so match on the text when tracing a shown label.
    /// </summary>
    public const string CompanyAnnualTurnover = "Assets & Liabilities";
    public const string CompanyDateStartedOperating = "Date Started Trading";
    public const string CompanyAddressLine = AddressLine;
    public const string CompanySuburb = Suburb;
    public const string CompanyPostCode = PostCode;
    public const string CompanyState = State;
    public const string CompanyHasCeasedOperating = "Has the Company Ceased Trading?";
    public const string CompanyDateCeasedOperating = "Date Ceased Trading";
    public const string CompanyIsTrusteeCompany = "Is this a Trustee Company?";
    public const string CompanyTrusteeCompanyName = "Name of Trust";

    public const string IsTrust = "Do you have an interest in a Trust?";
    public const string Trusts = "Trusts";
    public const string TrustName = "Trust Name";
    /// <summary>
    /// The text asks for the trustee's name, not a description.
    /// </summary>
    public const string TrustDescription = "Trustee's Name";
    public const string TrustAddressLine = AddressLine;
    public const string TrustSuburb = Suburb;
    public const string TrustPostCode = PostCode;
    public const string TrustState = State;

    public const string OtherInformation = "Other Information";
    public const string HasPassport = "Do you have a passport";
    public const string PassportNumber = "Passport Number";
    public const string PassportCountryOfIssue = "Country of Issue";
    public const string PassportExpiryDate = "Expirt Date";
    
    public const string HasVehiclesRegistered = "Do you have any vehicles registered in your name?";
    public const string VehicleRegistrationNumbers = "Motor Vehicle Registration Number(s)";
    
    public const string HasPreviousName = "Have you previously gone by any other name?";
    /// <summary>
    /// These alias FirstName and LastName, so they read "First Name" and "Last Name", the same as
    /// the emergency contact labels but without being tied to them.
    /// </summary>
    public const string PreviousFirstName = FirstName;
    public const string PreviousLastName = LastName;

    public const string IsDomesticViolence = "Is your safety at risk if your address is published on the national personal insolvency index?";
    /// <summary>
    /// Two previous-residence headings that differ only by the trailing 2.
    /// </summary>
    public const string PreviousResidence = "Previous Residence";
    public const string PreviousResidence2 = "Previous Residence 2";
}
