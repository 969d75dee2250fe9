// Stand-in for the maker's Jacko1394 helper library (no registry serves it): replaces
// Jacko1394.Csv.CsvExtensions, with only the member the portal calls: ToCsvBytesAsync, done with
// CsvHelper.

using System.Globalization;
using System.Text;
using CsvHelper;

namespace Jacko1394.Csv
{
    public static class CsvExtensions
    {
        /// <summary>
        /// Writes the records as CSV (a header row, then one row per record, honouring CsvHelper's
        /// Name and Ignore attributes) in the current culture, and returns the UTF-8 bytes with a
        /// byte order mark so that spreadsheet programs read them as UTF-8.
        /// </summary>
        public static async Task<byte[]> ToCsvBytesAsync<T>(this IEnumerable<T> records, CancellationToken cancellationToken = default)
        {
            using var memory = new MemoryStream();
            await using (var writer = new StreamWriter(memory, new UTF8Encoding(true), leaveOpen: true))
            await using (var csv = new CsvWriter(writer, CultureInfo.CurrentCulture))
            {
                await csv.WriteRecordsAsync(records, cancellationToken);
            }

            return memory.ToArray();
        }
    }
}
