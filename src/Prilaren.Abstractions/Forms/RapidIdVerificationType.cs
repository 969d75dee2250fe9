/*
 * Identity document kinds, with None at 0 and types 1 to 13 with no gaps; Unavailable at 13 is
 * last.
 */
namespace Prilaren.Abstractions.Forms;

public enum RapidIdVerificationType : byte
{
    None = 0,
    BirthCertificate = 1,
    CentrelinkCard = 2,
    Passport = 3,
    Citizenship = 4,
    Descent = 5,
    DriversLicence = 6,
    ElectoralRoll = 7,
    ImmiCard = 8,
    MarriageCertificate = 9,
    Medicare = 10,
    NameChange = 11,
    Visa = 12,
    Unavailable = 13,
}
