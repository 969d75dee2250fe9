/*
 * Fixed section titles and field labels for the application form, plus two headings built from the
 * form data. Several values equal those in YourDetailsContent, but they are separate constants, so
 * changing one leaves the other untouched.
 */
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using Prilaren.Abstractions.Extensions;

namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class ApplicationFormContent
{
    public const string YourDetails = "Your Details";
    public const string YourCircumstances = "Your Circumstances";
    public const string AssetsAndDebts = "Assets & Debts";
    public const string YourBudget = "Your Budget";
    public const string ReviewDetails = "Review Details";
    public const string YourSolution = "Your Solution";
    public const string DirectDebitDetails = "Direct Debit Details";

    public const string FirstName = "First Name";
    public const string LastName = "Last Name";
    public const string Email = "Email";
    public const string Phone = "Phone";
    public const string DOB = "Date of Birth";

    public const string AddressLine = "Address Line";
    public const string Suburb = "Suburb";
    public const string PostCode = "Post Code";
    public const string State = "State";

    public const string PropertyValue = "Property Value";
    public const string AssetValue = "Asset Value";
    public const string DateSold = "Date Sold";

    public const string EmployerName = "Employer Name";

    public const string Other = "Other";
    public const string SoleTrader = "Sole Trader";
    public const string Partnership = "Partnership";
    public const string Company = "Company";
    public const string Trust = "Trust";

    /// <summary>
    /// Appends the GetDescription text of formData.UserFrequency to the debt agreement heading.
    /// formData must be non-null, or the property access throws.
    /// </summary>
    public static string ReviewDetailsDA(AppFormDataModel formData)
    {
        return $"Debt Agreement (DA) Terms - {formData.UserFrequency.GetDescription()}";
    }

    /// <summary>
    /// Same shape as ReviewDetailsDA, with the informal agreement prefix.
    /// </summary>
    public static string ReviewDetailsIA(AppFormDataModel formData)
    {
        return $"Informal Agreement (IA) Terms - {formData.UserFrequency.GetDescription()}";
    }
}
