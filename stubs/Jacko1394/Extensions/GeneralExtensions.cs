// Stand-in for the maker's Jacko1394 helper library (no registry serves it): replaces
// Jacko1394.Extensions.GeneralExtensions, with only the members the portal calls: DateStamp,
// ToStringMoney, YesNo, Censor, AsByteArrayAsync and GetEmbeddedStream.

using System.Globalization;
using System.Reflection;

namespace Jacko1394.Extensions
{
    public static class GeneralExtensions
    {
        /// <summary>
        /// The current local date and time as text that is safe in a file name, e.g.
        /// "20250131-142507", so repeated exports get different names.
        /// </summary>
        public static string DateStamp => DateTime.Now.ToString("yyyyMMdd-HHmmss", CultureInfo.InvariantCulture);

        /// <summary>
        /// Formats an amount of money with the given format ("C2" by default); zero gives the
        /// no_value text instead.
        /// </summary>
        public static string ToStringMoney(this decimal value, string no_value = "$0.00", string format = "C2")
        {
            return value == 0m ? no_value : value.ToString(format, MoneyFormat());
        }

        /// <summary>
        /// Null or zero gives the no_value text.
        /// </summary>
        public static string ToStringMoney(this decimal? value, string no_value = "$0.00", string format = "C2")
        {
            return value is { } amount ? amount.ToStringMoney(no_value, format) : no_value;
        }

        public static string ToStringMoney(this double value, string no_value = "$0.00", string format = "C2")
        {
            return value == 0d ? no_value : value.ToString(format, MoneyFormat());
        }

        public static string ToStringMoney(this double? value, string no_value = "$0.00", string format = "C2")
        {
            return value is { } amount ? amount.ToStringMoney(no_value, format) : no_value;
        }

        public static string ToStringMoney(this float value, string no_value = "$0.00", string format = "C2")
        {
            return value == 0f ? no_value : value.ToString(format, MoneyFormat());
        }

        public static string YesNo(this bool value)
        {
            return value ? "Yes" : "No";
        }

        /// <summary>
        /// Masks all but the last count characters, e.g. "12345678".Censor(count: 4) gives
        /// "****5678". Null gives an empty string; a value no longer than count is returned as it is.
        /// </summary>
        public static string Censor(this string? value, char mask = '*', int count = 4)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            if (value.Length <= count)
            {
                return value;
            }

            return new string(mask, value.Length - count) + value[^count..];
        }

        /// <summary>
        /// Reads the rest of the stream into a byte array. Works on streams that cannot seek or
        /// report their length, such as a browser file stream.
        /// </summary>
        public static async Task<byte[]> AsByteArrayAsync(this Stream stream, CancellationToken cancellationToken = default)
        {
            using var memory = new MemoryStream();
            await stream.CopyToAsync(memory, cancellationToken);
            return memory.ToArray();
        }

        /// <summary>
        /// Opens the embedded resource of the assembly whose manifest name ends with "." + name,
        /// with or without a file extension: "faq" finds "Some.Namespace.faq.json" and "cars.json"
        /// finds "Some.Namespace.cars.json". Returns null when there is no such resource.
        /// </summary>
        public static Stream? GetEmbeddedStream(this string name, Assembly assembly)
        {
            var resourceName = assembly.GetManifestResourceNames()
                .FirstOrDefault(x => x.Equals(name, StringComparison.OrdinalIgnoreCase)
                                     || x.EndsWith("." + name, StringComparison.OrdinalIgnoreCase)
                                     || x.EndsWith("." + name + Path.GetExtension(x), StringComparison.OrdinalIgnoreCase));

            return resourceName is null ? null : assembly.GetManifestResourceStream(resourceName);
        }

        /// <summary>
        /// The current culture's number format, with "$" in place of the culture-neutral currency
        /// sign when the current culture is the invariant one.
        /// </summary>
        private static NumberFormatInfo MoneyFormat()
        {
            var format = CultureInfo.CurrentCulture.NumberFormat;
            if (format.CurrencySymbol != "\u00a4")
            {
                return format;
            }

            var dollars = (NumberFormatInfo)format.Clone();
            dollars.CurrencySymbol = "$";
            return dollars;
        }
    }
}
