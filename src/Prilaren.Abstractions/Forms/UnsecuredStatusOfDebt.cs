/*
 * Unsecured debt status. It shares names with SecuredStatusOfDebt for values 3 to 6, but 7
 * differs: MultipleStatus here, LoanPackageIssued there.
 */
namespace Prilaren.Abstractions.Forms;

public enum UnsecuredStatusOfDebt : sbyte
{
    None = -1,
    Arrears = 1,
    UpToDate = 2,
    LegalAction = 3,
    CollectionAgent = 4,
    Judgement = 5,
    OverdrawnAccount = 6,
    MultipleStatus = 7,
    Defaulted = 8,
}
