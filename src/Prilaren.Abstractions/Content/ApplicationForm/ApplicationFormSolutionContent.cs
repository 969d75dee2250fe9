/*
 * Label texts for the solution part of the application form: the solution and proposal chosen, the
 * affordable surplus, payment amount, start date, frequency, term and fee.
 */
namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class ApplicationFormSolutionContent
{
    public const string CustomerSolution = "Customer Solution";
    public const string CustomerProposal = "Customer Proposal";
    public const string CustomerSurplus = "Customer Affordable Surplus";

    public const string HardshipPayment = "Hardship Payment (per month)";
    public const string CommencementDate = "Commencement Date";
    public const string PaymentFrequency = "Payment Frequency";
    public const string Term = "Term";
    /// <summary>
    /// Spells out that the term is counted as a number of payments, not as a span of time.
    /// </summary>
    public const string NumberOfPayments = "Number of Payments (Term)";

    public const string CreditorsIncluded = "Unsecured Creditors included in Proposal";
    public const string SelectedSolution = "Selected Solution";
    public const string ApplicationFee = "Application Fee (Upfront)";
    public const string YourSurplus = "Your Affordable Surplus";
}
