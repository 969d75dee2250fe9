/*
 * Display texts for the employment statuses a person can report, from full-time or part-time work
 * through self employment to home duties or none.
 */
namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class EmploymentStatusDescription
{  // Employment statuses
    public const string FullTime = "Full Time";
    public const string Unemployed = "Unemployed";
    public const string PartTime = "Part Time";
    public const string Casual = "Casual";
    public const string HomeDuties = "Home Duties";
    public const string SelfEmployed = "Self Employed";
}
