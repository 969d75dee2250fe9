/*
 * Display texts for the industries a person can name for their work, with Other Services for the
 * rest and Never Employed for someone with no work history.
 */
namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class IndustryDescription
{
    public const string PrimaryProduction = "Primary Production";
    public const string Mining = "Mining";
    public const string Manufacturing = "Manufacturing";
    public const string Utilities = "Utilities";
    public const string Construction = "Construction";
    public const string Transport = "Transport";
    public const string Media = "Media and Communication";
    public const string Finance = "Finance and Insurance Services";
    public const string RetailTrade = "Retail Trade";
    public const string PublicAdmin = "Public Administration and Safety";
    public const string Technical = "Professional and Technical Services";
    public const string Accommodation = "Accommodation and Food Services";
    public const string Other = "Other Services";
    public const string WholesaleTrade = "Wholesale Trade";
    public const string Rental = "Rental and Hiring";
    public const string Support = "Administrative and Support Services";
    public const string Education = "Education and Training";
    public const string HealthCare = "Health Care and Social Assistance";
    public const string Arts = "Arts and Recreation Services";
    /// <summary>
    /// Never Employed sits in the same list as the industries, so one field can hold either an
    /// industry or the fact that the person has never worked.
    /// </summary>
    public const string NeverEmployed = "Never Employed";
}
