/*
 * Byte enum of debt outcomes; CsvHelper Name attributes set CSV text such as No Response, and
 * values are out of declared order, e.g. FullWaiver 7 before Finalised 5.
 */
using CsvHelper.Configuration.Attributes;

namespace Prilaren.Abstractions;

public enum Outcome : byte
{
    /// <summary>
    /// NA is 0, the default for an unset value, and has no Name attribute, so CSV text uses the
    /// member name.
    /// </summary>
    NA = 0,
    [Name("Pending")]
    Pending = 1,
    [Name("Temporary Arrangement")]
    TemporaryArrangement = 2,
    [Name("Reduced Payment")]
    ReducedPayment = 3,
    [Name("Part Waiver")]
    PartWaiver = 4,
    [Name("Full Waiver")]
    FullWaiver = 7,
    [Name("Moratorium")]
    Moratorium = 8,
    [Name("Finalised")]
    Finalised = 5,
    [Name("Excluded")]
    Excluded = 6,
    Accepted = 9,
    Sent = 10,
    Taken = 11,
    [Name("No Response")]
    NoResponse = 12,
    Rejected = 13,
    Incorrect = 14,
    [Name("Incorrect in Bulk")]
    IncorrectinBulk = 15,
    Settled = 16
}
