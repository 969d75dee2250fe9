/*
 * Source-generated, case-insensitive pattern capturing a trailing two-or-three-letter State and a
 * four-digit PostCode.
 */
using System.Text.RegularExpressions;

namespace Prilaren.Abstractions.Constants;

public static partial class Regexes
{
    [GeneratedRegex(@"[,]?\s(?<State>[A-Z]{2,3})[,]?\s(?<PostCode>\d{4})$", RegexOptions.IgnoreCase, "en-AU")]
    internal static partial Regex StateAndPostCodeRegex();
}
