/*
 * Answer texts for whether a medical certificate is held, or can be supplied.
 */
namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class IsMedicalCertificateDescription
{
    public const string Yes = "Yes";
    public const string Maybe = "No, but can supply one";
    public const string No = "No";
}
