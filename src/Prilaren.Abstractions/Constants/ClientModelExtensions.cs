/*
 * Extension helpers that turn client-side models and enums into display text, plus a table of file
 * signatures keyed by extension. The progress, currency, yes/no and date helpers are independent
 * pure functions with no shared state. FileSignatures is the only shared data, and the static
 * constructor fills it once before any member is first used.
 */
using Prilaren.Abstractions.Dtos;
using Jacko1394.Extensions;

namespace Prilaren.Abstractions.Constants;

public static class ClientModelExtensions
{
    /// <summary>
    /// Keys are lower-case extensions with the leading dot, and the default comparer makes lookups
    /// case-sensitive, so ".JPG" finds nothing. Each value lists every accepted leading-byte
    /// sequence. ".jpg" and ".jpeg" hold the same four, and ".doc" and ".msg" hold the same one.
    /// The field is readonly, but the dictionary and its lists stay mutable.
    /// </summary>
    public static readonly Dictionary<string, List<byte[]>> FileSignatures;

    /// <summary>
    /// True for every Progress value except Active and Finalised, so a finished item is never
    /// reported as pre-active.
    /// </summary>
    public static bool IsPreActive(this Progress status)
    {
        return status is not Progress.Active and not Progress.Finalised;
    }

    public static bool IsFinished(this Progress progress)
    {
        return progress == Progress.Finalised;
    }

    public static string ToStringCurrency(this double value, string zero = "$0.00", string format = "C2")
    {
        return value.ToStringMoney(zero, format);
    }

    public static string ToStringCurrency(this double? value, string zero = "$0.00", string format = "C2")
    {
        // A null value returns the zero text directly, without calling ToStringMoney.
        return value != null ? ((double)value).ToStringMoney(zero, format) : zero;
    }

    public static string ToStringCurrency(this decimal value, string zero = "$0.00", string format = "C2")
    {
        return value.ToStringMoney(zero, format);
    }

    public static string DisplayPropertyModel(this Web.PropertyModel property)
    {
        return !string.IsNullOrEmpty(property.StreetAddressLine1)
            ? $"{property.StreetAddressLine1}, {property.Suburb}, {property.State} {property.PostCode}"
            : string.Empty;
    }

    public static string GetDate(this StatusDto status)
    {
        // Only Past shows a date, formatted with the current culture as day without leading zero,
        // abbreviated month and four-digit year, or a dash placeholder when When is null. Current
        // gives "In Progress" and every other state gives "Upcoming".
        if (status.State == State.Past)
        {
            return status.When?.ToString("d MMM yyyy") ?? "--/--/----";
        }

        return status.State == State.Current ? "In Progress" : "Upcoming";
    }

    /// <summary>
    /// Null maps to an empty string rather than "No".
    /// </summary>
    public static string ToYesNo(this bool? value) => value == null ? string.Empty : value == true ? "Yes" : "No";

    /// <summary>
    /// Matching is exact and case-sensitive on the single-letter code, so "y", longer strings and
    /// null all fall to None.
    /// </summary>
    public static Forms.RapidIdStatus ToRapidIdStatus(this string str) => str switch
    {
        "Y" => Forms.RapidIdStatus.Verified,
        "N" => Forms.RapidIdStatus.NotVerified,
        "D" => Forms.RapidIdStatus.DocumentError,
        "S" => Forms.RapidIdStatus.ServerError,
        _ => Forms.RapidIdStatus.None,
    };

    static ClientModelExtensions()
    {
        FileSignatures = new Dictionary<string, List<byte[]>>
        {
            { ".txt", new List<byte[]> { Array.Empty<byte>() } },
            { ".jpg", new List<byte[]> { new byte[] { 0xFF, 0xD8, 0xFF, 0xE0 }, new byte[] { 0xFF, 0xD8, 0xFF, 0xE1 }, new byte[] { 0xFF, 0xD8, 0xFF, 0xE2 }, new byte[] { 0xFF, 0xD8, 0xFF, 0xE3 } } },
            { ".jpeg", new List<byte[]> { new byte[] { 0xFF, 0xD8, 0xFF, 0xE0 }, new byte[] { 0xFF, 0xD8, 0xFF, 0xE1 }, new byte[] { 0xFF, 0xD8, 0xFF, 0xE2 }, new byte[] { 0xFF, 0xD8, 0xFF, 0xE3 } } },
            { ".png", new List<byte[]> { new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A } } },
            { ".pdf", new List<byte[]> { new byte[] { 0x25, 0x50, 0x44, 0x46 } } },
            { ".doc", new List<byte[]> { new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 } } },
            { ".docx", new List<byte[]> { new byte[] { 0x50, 0x4B, 0x03, 0x04, 0x14, 0x00, 0x06, 0x00 } } },
            { ".heic", new List<byte[]> { new byte[3], } },
            { ".heif", new List<byte[]> { new byte[3], } },
            { ".hevc", new List<byte[]> { new byte[3], } },
            { ".avif", new List<byte[]> { new byte[3], } },
            { ".msg", new List<byte[]> { new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1, } } },
            { ".eml", new List<byte[]> { "Received:"u8.ToArray() } },
        };
    }
}
