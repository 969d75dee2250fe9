/*
 * Field labels for direct debit bank details: bank, account name, account number and BSB.
 */
namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class DirectDebitContent
{
    public const string BankName = "Bank Name";
    public const string AccountName = "Account Name";
    public const string AccountNumber = "Account Number";
    public const string BSB = "BSB";
}
