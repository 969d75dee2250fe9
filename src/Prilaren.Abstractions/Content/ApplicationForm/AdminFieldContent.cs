/*
 * Label texts for admin-side form fields: title choices, personal and background details, share
 * and trust dealings, related creditors, support and expense figures, and security/guarantor
 * answers. Several constants repeat property names from the form interfaces, such as DebtAmount,
 * AmountPaid, Arrears, Security and Guarantor, which lets a field's label be looked up under the
 * same name as its property.
 */
namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class AdminFieldContent
{
    public const string Title = "Title";
    /// <summary>
    /// Mr, Ms, Mrs and Miss are the title choices shown beside the Title label.
    /// </summary>
    public const string Mr = "Mr";
    public const string Ms = "Ms";
    public const string Mrs = "Mrs";
    public const string Miss = "Miss";
    public const string Name = "Name";

    public const string Gender = "Gender";
    public const string OtherKnowNames = "Other Names Known By";
    public const string EmergencyContact = "Emergency Contact";
    public const string Relationship = "Relationship";

    public const string Origin = "Are you of Aboriginal or Torres Straight Islander origin";
    public const string BornOverseas = "Were you born overseas?";
    public const string BirthCountry = "Country of Birth";
    public const string HomeLanguages = "Languages at Home";
    public const string OccupationCode = "Occupation Code";

    /// <summary>
    /// These share and trust questions look back 2 years, and ExpectSubstantialChange looks ahead
    /// 12 months; the periods are fixed in the text, so changing them needs an edit here.
    /// </summary>
    public const string SoldShares = "Have you sold any shares in this company in the last 2 years?";
    public const string NumSharesSold = "Number of Shares Sold";
    public const string DateSharesSold = "Date Sold";
    public const string ShareSaleProceeds = "Sale Proceeds";
    public const string CompanyCeasedTrading = "Have the company ceased trading?";
    public const string AssetTransferDetails = "Asset Transfer Details";

    public const string TrustIncome = "Has the trust made an income or capital distribution in the last 2 years?";
    public const string DistributionDetails = "Trust Distribution Details";
    public const string ReceiveDistribution = "Did you receive a distribution?";
    public const string ExpectSubstantialChange = "Do you expect a substantial change in your income of household in the next 12 months?";
    public const string PleaseExplain = "If Yes, please explain";

    public const string SupportingStatement = "Supporting Statement Summary";

    public const string RelatedCreditor = "Is this Creditor related to you?";
    /// <summary>
    /// Has the same text as Relationship above; the two stay separate constants so either label can
    /// change without touching the other.
    /// </summary>
    public const string CreditorRelationship = "Relationship";
    public const string PurchasedDebt = "Did a related creditor purchase the debt?";
    public const string DebtAmount = "Amount of Debt";
    public const string AmountPaid = "Amount Paid For Debt";
    public const string SecuredCreditorShortfall = "Secured Creditor Shortfall";
    public const string ContingentDebt = "Is this a contingent debt";
    public const string ExcludeFromThreshold = "Excl. From Threshold";

    public const string DependantSupport = "Support from Dependants towards Secured Debts";
    public const string OtherSupport = "Other Support";
    public const string ExpenseContribution = "Expense contribution for the next 12 months";

    public const string BankStatements = "Confirm With Bank Statements";

    /// <summary>
    /// Label for the nullable bool IsSecurityGuarantor answer, while Security and Guarantor label
    /// its two text fields.
    /// </summary>
    public const string IsSecurityGuarantor = "Security / Guarantor";
    public const string Arrears = "Arrears";
    public const string Security = "Security";
    public const string Guarantor = "Guarantor";
}
