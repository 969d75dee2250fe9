// Stand-in for the portal's backend server, which is not part of this project: writes the small
// PDFs it answers with (a statement of transactions, a placeholder for a stored file) by hand, as
// PDF 1.4 pages of plain text lines in Courier.

using System.Globalization;
using System.Text;
using Prilaren.Abstractions.Dtos;

namespace Prilaren.Backend;

public static class SimplePdf
{
    private const int LinesPerPage = 56;

    /// <summary>A statement listing each transaction's date, description and amount.</summary>
    public static byte[] Statement(TransactionPdfRequestDto request)
    {
        var lines = new List<string>
        {
            "Statement of Transactions",
            "",
            request.Contact?.FullName ?? string.Empty
        };
        lines.AddRange((request.Contact?.Address ?? string.Empty).Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
        if (!string.IsNullOrWhiteSpace(request.Summary?.AFSANumber) && request.Summary.AFSANumber != SummaryDto.BlankAFSANumber)
        {
            lines.Add($"AFSA Assessment Number: {request.Summary.AFSANumber}");
        }
        lines.Add($"Generated: {Date(DateTime.Now)}");
        lines.Add("");
        lines.Add($"{"Date",-10}  {"Description",-50}  {"Amount",14}");
        lines.Add($"{new string('-', 10)}  {new string('-', 50)}  {new string('-', 14)}");

        var transactions = (request.Transactions ?? []).OrderBy(t => t.AccountingDate).ToList();
        foreach (var t in transactions)
        {
            var description = string.IsNullOrWhiteSpace(t.CreditorName)
                ? t.SourceTypeDescription
                : $"{t.SourceTypeDescription} - {t.CreditorName}";
            if (description.Length > 50)
            {
                description = description[..50];
            }
            lines.Add($"{Date(t.AccountingDate)}  {description,-50}  {Money(t.CreditAmount - t.DebitAmount),14}");
        }
        if (transactions.Count == 0)
        {
            lines.Add("No transactions.");
        }

        lines.Add("");
        lines.Add($"{"Total credits",62}  {Money(transactions.Sum(t => t.CreditAmount)),14}");
        lines.Add($"{"Total debits",62}  {Money(-transactions.Sum(t => t.DebitAmount)),14}");
        if (request.Summary is { } summary && summary.OriginalTotalDue > 0)
        {
            lines.Add($"{"Balance remaining",62}  {Money(summary.BalanceRemaining),14}");
        }
        return Write(lines);
    }

    public static string Date(DateTime date) => date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

    public static string Money(decimal amount) =>
        (amount < 0 ? "-$" : "$") + Math.Abs(amount).ToString("N2", CultureInfo.InvariantCulture);

    /// <summary>Pages of the given lines; xref offsets are counted as the bytes are written.</summary>
    public static byte[] Write(IReadOnlyList<string> lines)
    {
        var pages = lines.Chunk(LinesPerPage).ToList();
        if (pages.Count == 0)
        {
            pages.Add([]);
        }

        // Objects: 1 catalog, 2 page tree, 3 font, then a page and its content for each page.
        var objects = new List<string>
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            $"<< /Type /Pages /Kids [{string.Join(" ", pages.Select((_, i) => $"{4 + 2 * i} 0 R"))}] /Count {pages.Count} >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>"
        };
        foreach (var (page, i) in pages.Select((page, i) => (page, i)))
        {
            var content = new StringBuilder("BT\n/F1 10 Tf\n12 TL\n50 800 Td\n");
            foreach (var line in page)
            {
                content.Append('(').Append(Escape(line)).Append(") Tj T*\n");
            }
            content.Append("ET\n");
            objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents {5 + 2 * i} 0 R >>");
            objects.Add($"<< /Length {Encoding.Latin1.GetByteCount(content.ToString())} >>\nstream\n{content}endstream");
        }

        using var pdf = new MemoryStream();
        void Put(string text)
        {
            var bytes = Encoding.Latin1.GetBytes(text);
            pdf.Write(bytes, 0, bytes.Length);
        }

        Put("%PDF-1.4\n%\u00e2\u00e3\u00cf\u00d3\n");
        var offsets = new List<long>();
        for (var n = 0; n < objects.Count; n++)
        {
            offsets.Add(pdf.Position);
            Put($"{n + 1} 0 obj\n{objects[n]}\nendobj\n");
        }
        var xref = pdf.Position;
        var table = new StringBuilder($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
        foreach (var offset in offsets)
        {
            table.Append(offset.ToString("D10")).Append(" 00000 n \n");
        }
        Put(table.ToString());
        Put($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return pdf.ToArray();
    }

    /// <summary>Escapes a line for a PDF string; characters outside Latin-1 become '?'.</summary>
    private static string Escape(string text)
    {
        var escaped = new StringBuilder(text.Length);
        foreach (var c in text)
        {
            escaped.Append(c switch
            {
                '\\' or '(' or ')' => "\\" + c,
                < ' ' => " ",
                > '\u00ff' => "?",
                _ => c.ToString()
            });
        }
        return escaped.ToString();
    }
}
