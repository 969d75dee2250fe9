/*
 * Turns application-form enum values into readable English labels, with one switch expression per
 * enum, and parses Transmission back from free text. Any value without its own arm, including an
 * integer cast that matches no member, gets the shared DefaultDescription. Two helpers work on
 * Progress: GetCurrentStatus picks the active Progress from a status list, and its result can go
 * straight into IsStateAllowingFileDeletion to decide whether files may be removed.
 */
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Forms;

namespace Prilaren.Abstractions.Extensions.ApplicationForm;

public static class ApplicationFormEnumExtensions
{
    /// <summary>
    /// Every GetDescription falls back to this value. FromDescription finds neither "Auto" nor
    /// "Manual" in it, so "Unknown" parses back to Transmission.None.
    /// </summary>
    private const string DefaultDescription = "Unknown";

    /// <summary>
    /// The discard arm means a new CircumstancesReasons member without an arm here still compiles
    /// and simply displays as "Unknown".
    /// </summary>
    public static string GetDescription(this CircumstancesReasons value)
    {
        return value switch
        {
            CircumstancesReasons.LivingCostsIncreased => "Significant Increase in Living Costs",
            CircumstancesReasons.LostEmployment => "Loss of Employment",
            CircumstancesReasons.IncomeReduction => "Reduction of Income",
            CircumstancesReasons.LostSecondJob => "Loss of Second Job",
            CircumstancesReasons.PartnerLostEmployment => "Partner's Loss of Employment",
            CircumstancesReasons.Overcommitment => "Overcommitment on Credit",
            CircumstancesReasons.UnexpectedExpenses => "Unexpected Expenses",
            CircumstancesReasons.MedicalCircumstances => "Medical Circumstances",
            CircumstancesReasons.BirthOfChild => "Birth of a Child",
            CircumstancesReasons.LostFamilyMember => "Loss of Family Member",
            CircumstancesReasons.RelationshipBreakdown => "Relationship Breakdown",
            CircumstancesReasons.BusinessChallenges => "Business Challenges",
            CircumstancesReasons.NaturalDisaster => "Natural Disaster",
            CircumstancesReasons.Addiction => "Addiction",
            CircumstancesReasons.Incarceration => "Incarceration",
            CircumstancesReasons.Other => "Other",
            _ => DefaultDescription,
        };
    }

    /// <summary>
    /// Only the five listed members get a label. Any other MaritalStatus value, such as a default
    /// or unset member, shows as "Unknown".
    /// </summary>
    public static string GetDescription(this MaritalStatus value)
    {
        return value switch
        {
            MaritalStatus.Single => "Single",
            MaritalStatus.Married => "Married",
            MaritalStatus.Defacto => "Defacto",
            MaritalStatus.Separated => "Separated",
            MaritalStatus.Widowed => "Widowed",
            _ => DefaultDescription,
        };
    }

    /// <summary>
    /// Labels mostly repeat the member names; FreeAccommodation is the only one that gains a space.
    /// </summary>
    public static string GetDescription(this Residency value)
    {
        return value switch
        {
            Residency.Own => "Own",
            Residency.Buying => "Buying",
            Residency.Renting => "Renting",
            Residency.FreeAccommodation => "Free Accommodation",
            Residency.Lease => "Lease",
            _ => DefaultDescription,
        };
    }

    /// <summary>
    /// The labels insert spaces into the compound member names, for example FullTime becomes "Full
    /// Time".
    /// </summary>
    public static string GetDescription(this EmploymentStatus value)
    {
        return value switch
        {
            EmploymentStatus.FullTime => "Full Time",
            EmploymentStatus.Unemployed => "Unemployed",
            EmploymentStatus.PartTime => "Part Time",
            EmploymentStatus.Casual => "Casual",
            EmploymentStatus.HomeDuties => "Home Duties",
            EmploymentStatus.SelfEmployed => "Self Employed",
            _ => DefaultDescription,
        };
    }

    /// <summary>
    /// Several labels are longer than the member names: Media shows as "Media and Communication"
    /// and Technical as "Professional and Technical Services". Code that matches on displayed text
    /// must use these strings.
    /// </summary>
    public static string GetDescription(this Industry value)
    {
        return value switch
        {
            Industry.PrimaryProduction => "Primary Production",
            Industry.Mining => "Mining",
            Industry.Manufacturing => "Manufacturing",
            Industry.Utilities => "Utilities",
            Industry.Construction => "Construction",
            Industry.Transport => "Transport",
            Industry.Media => "Media and Communication",
            Industry.Finance => "Finance and Insurance Services",
            Industry.RetailTrade => "Retail Trade",
            Industry.PublicAdmin => "Public Administration and Safety",
            Industry.Technical => "Professional and Technical Services",
            Industry.Accommodation => "Accommodation and Food Services",
            Industry.Other => "Other Services",
            Industry.WholesaleTrade => "Wholesale Trade",
            Industry.Rental => "Rental and Hiring",
            Industry.Support => "Administrative and Support Services",
            Industry.Education => "Education and Training",
            Industry.HealthCare => "Health Care and Social Assistance",
            Industry.Arts => "Arts and Recreation Services",
            Industry.NeverEmployed => "Never Employed",
            _ => DefaultDescription,
        };
    }

    /// <summary>
    /// Some labels do not follow the member names: HouseMortgage shows as "Home Loan",
    /// MotorVehicleSecurity as "Car Loan" and BillofSale as "Disconnected Service Bills". The
    /// member name cannot be recovered from the label by text alone.
    /// </summary>
    public static string GetDescription(this NatureOfDebt value)
    {
        return value switch
        {
            NatureOfDebt.CreditCard => "Credit Card",
            NatureOfDebt.StoreCard => "Store Card",
            NatureOfDebt.PersonalLoan => "Personal Loan",
            NatureOfDebt.HouseMortgage => "Home Loan",
            NatureOfDebt.MotorVehicleSecurity => "Car Loan",
            NatureOfDebt.BusinessSecurity => "Business Loan",
            NatureOfDebt.ChattelMortgage => "Chattel Mortgage",
            NatureOfDebt.OverdrawnAccount => "Overdrawn Account",
            NatureOfDebt.Other => "Other",
            NatureOfDebt.BillofSale => "Disconnected Service Bills",
            NatureOfDebt.HirePurchase => "Hire Purchase",
            NatureOfDebt.Lease => "Lease",
            NatureOfDebt.PayDayLoan => "Pay Day Loan",
            NatureOfDebt.BuyNowPayLater => "Buy Now Pay Later",
            NatureOfDebt.TaxDebt => "Tax Debt",
            NatureOfDebt.NotApplicable => "Not Applicable",
            NatureOfDebt.Utilities => "Utilities",
            NatureOfDebt.MedicalDebt => "Medical Debt",
            NatureOfDebt.CourtJudgement => "Court Judgement",
            NatureOfDebt.Guarantor => "Guarantor",
            NatureOfDebt.CreditProviders => "Credit Providers",
            _ => DefaultDescription,
        };
    }

    public static string GetDescription(this CeasedTrading value)
    {
        return value switch
        {
            CeasedTrading.CeasedNotUnderAdministration => "Has Ceased Trading & Not Under Administration",
            CeasedTrading.CeasedUnderAdministration => "Has Ceased Trading & Under Administration",
            CeasedTrading.NotCeasedTrading => "Company Has Not Ceased Trading",
            _ => DefaultDescription,
        };
    }

    /// <summary>
    /// The secured wording differs from UnsecuredStatusOfDebt for similar members: CollectionAgent
    /// reads "Collection Agent" here and Judgement reads just "Judgement". Secured debts have no
    /// Defaulted member.
    /// </summary>
    public static string GetDescription(this SecuredStatusOfDebt value)
    {
        return value switch
        {
            SecuredStatusOfDebt.BehindWithRepayments => "Behind With Repayments",
            SecuredStatusOfDebt.UptoDate => "Up to Date",
            SecuredStatusOfDebt.LegalAction => "Legal Action",
            SecuredStatusOfDebt.CollectionAgent => "Collection Agent",
            SecuredStatusOfDebt.Judgement => "Judgement",
            SecuredStatusOfDebt.OverdrawnAccount => "Overdrawn Account",
            _ => DefaultDescription,
        };
    }

    /// <summary>
    /// Unlike the secured mapping, CollectionAgent reads "Collection Agency" and Judgement reads
    /// "Judgement Received". Defaulted exists only on this enum.
    /// </summary>
    public static string GetDescription(this UnsecuredStatusOfDebt value)
    {
        return value switch
        {
            UnsecuredStatusOfDebt.Arrears => "Arrears",
            UnsecuredStatusOfDebt.UpToDate => "Up to Date",
            UnsecuredStatusOfDebt.LegalAction => "Legal Action",
            UnsecuredStatusOfDebt.CollectionAgent => "Collection Agency",
            UnsecuredStatusOfDebt.Judgement => "Judgement Received",
            UnsecuredStatusOfDebt.OverdrawnAccount => "Overdrawn Account",
            UnsecuredStatusOfDebt.Defaulted => "Defaulted",
            _ => DefaultDescription,
        };
    }

    /// <summary>
    /// These labels are sentence case, unlike the title-case labels of the other enums.
    /// </summary>
    public static string GetDescription(this ExpenseContribution value)
    {
        return value switch
        {
            ExpenseContribution.TotalHouseholdExpenses => "Total Household expenses",
            ExpenseContribution.DebtorsEqualShare => "Debtor's equal share of household expenses",
            ExpenseContribution.DebtorsContributionTowards => "Debtor's contribution towards household expenses",
            _ => DefaultDescription,
        };
    }

    /// <summary>
    /// Transmission.None has no arm, so it displays as "Unknown". That string parses back to None
    /// through FromDescription, so the two methods round-trip.
    /// </summary>
    public static string GetDescription(this Transmission value)
    {
        return value switch
        {
            Transmission.Auto => "Auto",
            Transmission.Manual => "Manual",
            _ => DefaultDescription,
        };
    }

    /// <summary>
    /// This is an extension on every string, so it appears on any string wherever the namespace is
    /// imported. A null input returns None before any Contains call runs. An exact, case-sensitive
    /// "Auto" or "Manual" is matched first. After that a case-insensitive substring search runs,
    /// testing "Auto" before "Manual".
    /// </summary>
    public static Transmission FromDescription(this string value)
    {
        // Worked cases: "automatic" gives Auto; "Auto/Manual" gives Auto because that test comes
        // first; "MANUAL gearbox" gives Manual; "" and "CVT" give None.
        return value switch
        {
            null => Transmission.None,
            "Auto" => Transmission.Auto,
            "Manual" => Transmission.Manual,
            _ => value.Contains("Auto", StringComparison.OrdinalIgnoreCase)
                ? Transmission.Auto
                : value.Contains("Manual", StringComparison.OrdinalIgnoreCase)
                    ? Transmission.Manual
                    : Transmission.None,
        };
    }

    /// <summary>
    /// Maybe is shown as "No, but can supply one", not as a plain "Maybe".
    /// </summary>
    public static string GetDescription(this IsMedicalCertificate value)
    {
        return value switch
        {
            IsMedicalCertificate.No => "No",
            IsMedicalCertificate.Maybe => "No, but can supply one",
            IsMedicalCertificate.Yes => "Yes",
            _ => DefaultDescription,
        };
    }

    /// <summary>
    /// Same No/Yes wording as IsMedicalCertificate, with "Not Sure" as the middle answer.
    /// </summary>
    public static string GetDescription(this YesNotSureNo value)
    {
        return value switch
        {
            YesNotSureNo.No => "No",
            YesNotSureNo.NotSure => "Not Sure",
            YesNotSureNo.Yes => "Yes",
            _ => DefaultDescription,
        };
    }

    public static string GetDescription(this TypeOfExpense value)
    {
        return value switch
        {
            TypeOfExpense.Ongoing => "Ongoing",
            TypeOfExpense.OneOff => "One-off",
            _ => DefaultDescription,
        };
    }

    /// <summary>
    /// Yourself is one of the choices, so this enum can describe the applicant as well as
    /// relatives.
    /// </summary>
    public static string GetDescription(this IsRelative value)
    {
        return value switch
        {
            IsRelative.Partner => "Partner",
            IsRelative.Parent => "Parent",
            IsRelative.Child => "Child",
            IsRelative.Sibling => "Sibling",
            IsRelative.GrandParent => "Grandparent",
            IsRelative.Other => "Other",
            IsRelative.Yourself => "Yourself",
            _ => DefaultDescription
        };
    }

    /// <summary>
    /// Several labels widen the member name: Boat reads "Caravan &amp; Boat" and BankAccounts reads
    /// "Cash or Bank Accounts".
    /// </summary>
    public static string GetDescription(this AssetType value)
    {
        return value switch
        {
            AssetType.BankAccounts => "Cash or Bank Accounts",
            AssetType.MotorVehicle => "Motor Vehicle",
            AssetType.BusinessAssets => "Business Assets & Tools of the Trade",
            AssetType.HouseholdEffects => "Household Effects",
            AssetType.Boat => "Caravan & Boat",
            AssetType.Shares => "Shares",
            AssetType.Investment => "Other Investment",
            AssetType.Property => "Other Property",
            AssetType.Collectables => "Collectables",
            AssetType.Other => "Other",
            _ => DefaultDescription,
        };
    }

    /// <summary>
    /// A null list, or a list with no entry in State.Current, yields Progress.NotStarted. If
    /// several entries are Current, the first one in list order wins.
    /// </summary>
    public static Progress GetCurrentStatus(this List<StatusDto>? statuses)
    {
        return statuses?.FirstOrDefault(x => x.State == State.Current)?.Progress ?? Progress.NotStarted;
    }

    /// <summary>
    /// Returns true only for the five listed stages and false for every other Progress. NotStarted
    /// is among them, so a missing status list still allows deletion when chained after
    /// GetCurrentStatus.
    /// </summary>
    public static bool IsStateAllowingFileDeletion(this Progress currentStatus)
    {
        return currentStatus is Progress.NotStarted or Progress.AppFormConvertPDF or Progress.Payment or Progress.ReviewEmail or Progress.BankruptcyExtraDetails;
    }
}
