/*
 * Secured debt status with None at -1 and states 1 to 10. Zero is not defined, so a default value
 * is unnamed.
 */
namespace Prilaren.Abstractions.Forms;

public enum SecuredStatusOfDebt : sbyte
{
    None = -1,
    BehindWithRepayments = 1,
    UptoDate = 2,
    LegalAction = 3,
    CollectionAgent = 4,
    Judgement = 5,
    OverdrawnAccount = 6,
    LoanPackageIssued = 7,
    Default = 8,
    Repossessed = 9,
    Sold = 10,
}
