/*
 * Error texts for form validation, grouped by empty fields, bad characters, out-of-range dates and
 * fixed-length codes.
 */
namespace Prilaren.Abstractions.Content;

public static class ValidationMessagesContent
{ // ValidationMessages
    // Empty Field
    public const string DateEmpty = "Field empty. Please enter a date.";
    public const string FieldEmpty = "Field empty. Please ensure the above field is filled in.";
    public const string SelectEmpty = "Field empty. Please select an option.";
    public const string MultiSelectEmpty = "Field empty. Please select at least one option.";

    // Invalid Input
    public const string InvalidInputString = "Invalid input. Please ensure all characters are letters.";
    public const string InvalidInputNum = "Invalid input. Please ensure only numbers are entered.";
    public const string PhoneInvalidFormat = "Invalid phone number. Please ensure phone number does not include letters.";

    //Invalid Date
    public const string DateInvalidRange = "Invalid date. Date out of range.";
    /// <summary>
    /// Past and future variants let a date field name the direction the user got wrong, instead of
    /// the general DateInvalidRange text.
    /// </summary>
    public const string DateInvalidRangePast = "Invalid date. Please select a date in the past.";
    public const string DateInvalidRangeFuture = "Invalid date. Please select a date in the future.";

    /// <summary>
    /// The texts state exact lengths, 6 digits for a BSB and 4 for a post code, so a change to
    /// either rule needs a matching change here.
    /// </summary>
    public const string BSBLength = "The BSB number must be 6 digits long.";
    public const string PostCode = "'Post Code' must be 4-digits long with no letters.";
}
