/*
 * Shared constants for the portal: environment and authentication scheme names, display text and
 * contact details, date formats, lowercase path strings, short key strings, role names, form page
 * numbers, an upload limit and regex masks. Two extension methods sit beside them.
 * GetNewTenantName maps a GarraVio value to a tenant label. TryGetConfig binds a named
 * configuration section to a type and throws ReviveException when binding yields null. No member
 * holds mutable state.
 */
using Prilaren.Abstractions.Exceptions;
using Microsoft.Extensions.Configuration;
using System.Globalization;

namespace Prilaren.Abstractions;

/// <summary>
/// Each const is inlined into calling assemblies at compile time, so after changing a value every
/// project that uses it must be rebuilt; the static readonly PrilarenMinDate is the exception.
/// </summary>
public static class ReviveConstants
{
    /// <summary>
    /// Local development
    /// </summary>
    public const string EnvDevTest = "DevTest";

    /// <summary>
    /// Testing/Azure development
    /// </summary>
    public const string EnvTesting = "Testing";

    /// <summary>
    /// Password for seeded users
    /// </summary>
    public const string ReviveTestFormat = "@seed-password-placeholder";

    /// <summary>
    /// Name of ASP.NET Core authentication scheme
    /// Used to create Claims Principal for downstream authorization efforts
    /// </summary>
    public const string AspNetAuthenticationScheme = "Identity.Application";

    /// <summary>
    /// Name of JWT authentication scheme
    /// </summary>
    public const string JwtAuthenticationScheme = "Bearer";

    /// <summary>
    /// Short plain claim type, unlike the URI-form ClaimTypes.Role that .NET uses by default.
    /// </summary>
    public const string JwtRoleClaimType = "role";

    public const string AssessmentForm = "https://solutions.northbaycredit.example/online-assessment-form";

    public const string Revive = "Northbay";

    public const string ReviveFinancial = "Northbay Credit";
    public const string Homepage = "https://northbaycredit.example/";
    public const string PrivacyPolicy = "https://northbaycredit.example/privacy-policy/";
    public const string TermsOfUse = "https://northbaycredit.example/terms-of-use-online-portal-service/";
    public const string ReviveFinancialZALVOROEmail = "hardship@northbaycredit.example";
    public const string ReviveFinancialZALVOROTeamName = "Hardship Team";
    public const string DefaultPhoneNumber = "07 5550 0100";
    public const string OnlinePhoneNumber = "1800 555 010";
    public const string DefaultMeetingLink = "https://meetings.hubspot.com/northbay-credit";
    public const string LiabilityLimited = "Liability limited by a scheme approved under professional standards legislation.";

    public const int ReviveFinancialGroupHubSpotId = 0;

    public const int SandboxHubSpotAccountId = 0;
    /// <summary>
    /// Day without leading zero, abbreviated month name and four-digit year, then 12-hour hour,
    /// two-digit minutes and the AM/PM designator; month names and designator follow the culture
    /// passed when formatting.
    /// </summary>
    public const string AccountingDateTimeFormat = "d MMM yyyy h:mm tt";

    public const string AccountingDateFormat = "d MMM yyyy";

    public const string DateFormat = "yyyy-MM-dd";

    /// <summary>
    /// ParseExact with InvariantCulture keeps the result independent of the machine's culture, and
    /// SpecifyKind only relabels Kind as Utc without shifting the clock value; this is static
    /// readonly because a DateTime can't be const.
    /// </summary>
    public static readonly DateTime PrilarenMinDate = DateTime.SpecifyKind(DateTime.ParseExact("30/12/1899", "dd/MM/yyyy", CultureInfo.InvariantCulture), DateTimeKind.Utc);

    public const string ReviveFinancialLOAEmail = "authorisedrep@northbaycredit.example";

    public const string LoaAcceptedMessage = "LOA Accepted";
    public const string LoaRejectedMessage = "LOA Rejected";
    public const string LoaRevokedMessage = "LOA Revoked";

    public const string LoaIncorrectCreditorMessage = "LOA Incorrect Creditor";

    public const string LoaSentMessage = "LOA Sent";
    public const string LoaResentMessage = "LOA Resent";

    public const int AtoCreditorCntId = 105;
    public const int ReviveSolutionsCntId = 175;

    public const string ReviveCreditorName = "Northbay Credit Solutions Pty Ltd";
    public const string ReviveCreditorAccountNo = "DR28255";

    /// <summary>
    /// IAS gives RDA, or UAT when uat is set; DS gives RPA or UAT_DS; ADA and ADAIS ignore uat. Any
    /// other value yields its enum text, prefixed with UAT_ when uat is true, so a value named X
    /// gives UAT_X.
    /// </summary>
    public static string GetNewTenantName(this GarraVio tenant, bool uat = false)
    {
        return tenant switch
        {
            GarraVio.IAS => uat ? "UAT" : "RDA",
            GarraVio.ADA => "ADA",
            GarraVio.ADAIS => "ADAIS",
            GarraVio.DS => uat ? "UAT_DS" : "RPA",
            _ => $"{(uat ? "UAT_" : string.Empty)}{tenant}"
        };
    }

    /// <summary>
    /// Average month length in days, 365 / 12 ≈ 30.4167; e.g. 10 a day comes to about 304.17 a
    /// month.
    /// </summary>
    public const double DaysInAMonth = 30.4167;

    /// <summary>
    /// 52.1429 / 12 ≈ 4.34524; e.g. 100 a week comes to about 434.52 a month.
    /// </summary>
    public const double WeeksInAMonth = 4.34524;

    /// <summary>
    /// 365 / 7 rounded to four decimal places.
    /// </summary>
    public const double WeeksInAYear = 52.1429;

    /// <summary>
    /// Lowercase path strings; Search contains a slash, so it spans two segments rather than one.
    /// </summary>
    public const string SetupLogin = "setup-login";
    public const string BankruptcyForm = "additional-questions";
    public const string Upload = "upload";
    public const string DirectDebitDetails = "direct-debit-details";
    public const string Progress = "progress";
    public const string ApplicationForm = "online-application-form";
    public const string PaymentTermsAndConditions = "payment-terms-and-conditions";
    public const string Summary = "summary";
    public const string Creditors = "creditors";
    public const string Payments = "payments";
    public const string Account = "account";
    public const string PreAccount = "preaccount";
    public const string Login = "login";
    public const string Rewards = "rewards";
    public const string Forgot = "forgot";
    public const string Search = "admin/search";
    public const string Analytics = "analytics";
    public const string Calculators = "calculators";
    public const string IAS = "ias";
    public const string ADAIS = "adais";
    public const string ADA = "ada";
    public const string DS = "ds";
    public const string Engagement = "engagement";
    public const string LOA = "letters-of-authority";
    public const string DaDebtors = "debt-agreements";
    public const string IaDebtors = "informal-agreements";
    public const string ZalvoroDebtors = "temporary-hardship-plans";
    public const string CreditorAccount = "manageaccount";
    public const string DebtorSummary = "debtor-summary";
    public const string CreditorFaqs = "tools-tips-faq";
    public const string Faq = "faq";
    public const string AnalyticEventCategory = "Customer Portal";

    /// <summary>
    /// Terse key strings whose text differs from their field names, so when tracing uses, search
    /// for the value as well as the name.
    /// </summary>
    public const string CntId = "cntId";

    public const string ClnFldId = "clnFldId";

    public const string Tenant = "company";

    public const string EziDebitId = "eziDebitId";

    public const string HubSpotVid = "hsVid";

    public const string CreditorCompanyId = "ccid";

    public const string CreditorDepartment = "dwcd";

    public const string DebtorName = "dn";

    public const string SuperUser = "superuser";
    public const string HangfireAdmin = "hangfire";
    public const string Admin = "admin";
    public const string PrilarenAdmin = "dwa";
    public const string Tester = "tester";
    public const string Debtor = "debtor";
    public const string Creditor = "creditor";
    public const string Cst = "cst";
    public const string Css = "css";
    public const string CssDs = "cssds";

    /// <summary>
    /// Application form pages as byte values 1 to 6, one constant per page.
    /// </summary>
    public const byte ApplicationFormPage1 = 1;

    /// <summary>
    /// Financial Statement page
    /// </summary>
    public const byte ApplicationFormPage2 = 2;

    /// <summary>
    /// Payment Schedule
    /// </summary>
    public const byte ApplicationFormPage3 = 3;

    public const byte ApplicationFormPage4 = 4;
    public const byte ApplicationFormPage5 = 5;
    public const byte ApplicationFormPage6 = 6;

    public const string FooterDisclaimer = "Northbay Credit Group Pty Ltd ACN 000 000 000 undertakes its Australian Credit Licenced activities via its wholly-owned subsidiaries Northbay Credit Pty Ltd ACN 000 000 001, Australian Credit Licence 000000, Northbay Settlements Pty Ltd (RDAA 0000) and our other related corporate bodies that are appointed as authorised credit representatives. Liability limited by a scheme approved under professional standards legislation.";

    /// <summary>
    /// Size in bytes: 50 × 1024 × 1024 = 52,428,800, i.e. 50 MiB.
    /// </summary>
    public const int UploadSizeLimit = 52428800;

    //Regex masks
    public const string ExactlySixDigitsRegex = @"^\d{6}$";
    /// <summary>
    /// Unanchored, so a regex match succeeds if any ASCII letter appears anywhere, e.g. 'a1'
    /// matches; the other three masks are anchored and test the whole input. The [0-9] and [A-Za-z]
    /// classes accept ASCII only, whereas .NET's \d in ExactlySixDigitsRegex also matches other
    /// Unicode decimal digits.
    /// </summary>
    public const string LetterOnlyRegexMask = @"[a-zA-Z]+";
    public const string NumberOnlyRegexMask = @"^[0-9]+$";
    /// <summary>
    /// One or more words of ASCII letters joined by a single space, apostrophe or hyphen; e.g. 'Aa
    /// Bb' and 'Aa-Bb' pass, while a double space, a trailing space, a digit or a full stop fails.
    /// </summary>
    public const string AustralianSuburbRegexMask = @"^[A-Za-z]+(?:[ '-][A-Za-z]+)*$";
    /// <summary>
    /// Gets DI configuration class
    /// </summary>
    /// <typeparam name="TConfig">Class to attempt to get via IConfiguration</typeparam>
    /// <param name="configuration">Entire appsettings.json/IConfiguration object</param>
    /// <param name="elementName">Class name defaults to elementName in appsettings.json</param>
    public static TConfig TryGetConfig<TConfig>(this IConfiguration configuration, string? elementName = default)
    {
        // e.g. TryGetConfig<ReviveConfig>() reads the ReviveConfig section.
        elementName ??= typeof(TConfig).Name;
        // The configuration binder returns null for a missing or empty section rather than
        // throwing, so the null test below is what turns that case into a ReviveException naming
        // the section.
        var config  = configuration.GetSection(elementName).Get<TConfig>();

        if (config is null)
        {
            throw new ReviveException(elementName + " not found in IConfiguration.");
        }

        return config;
    }
}
