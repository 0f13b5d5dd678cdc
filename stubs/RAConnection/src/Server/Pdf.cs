// Stand-in for the RAConnection CA client: plain one-font PDF documents for protocols and invoices.
using System.Globalization;
using System.Text;

namespace RAConnection.Server;

internal static class Pdf
{
    private const int LinesPerPage = 60, LineLength = 95;

    public static byte[] Make(string title, IEnumerable<string> lines)
    {
        var all = new List<string> { title, "" };
        foreach (var line in lines)
        {
            string plain = Plain(line);
            do
            {
                all.Add(plain[..Math.Min(LineLength, plain.Length)]);
                plain = plain[Math.Min(LineLength, plain.Length)..];
            } while (plain.Length > 0);
        }

        var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", "", "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>" };
        var kids = new List<string>();
        foreach (var page in all.Chunk(LinesPerPage))
        {
            var content = new StringBuilder("BT /F1 10 Tf 50 800 Td 13 TL\n");
            foreach (var line in page)
                content.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
            content.Append("ET");
            objects.Add($"<< /Length {content.Length} >>\nstream\n{content}\nendstream");
            objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents {objects.Count} 0 R >>");
            kids.Add($"{objects.Count} 0 R");
        }

        objects[1] = $"<< /Type /Pages /Kids [{string.Join(" ", kids)}] /Count {kids.Count} >>";

        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (int i = 0; i < objects.Count; i++)
        {
            offsets.Add(pdf.Length);
            pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
        }

        int xref = pdf.Length;
        pdf.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
        foreach (int offset in offsets)
            pdf.Append($"{offset:D10} 00000 n \n");
        pdf.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return Encoding.Latin1.GetBytes(pdf.ToString());
    }

    /// <summary>Letters without their accents, one byte each (the font's encoding).</summary>
    private static string Plain(string text)
    {
        var sb = new StringBuilder();
        foreach (char c in text.Normalize(NormalizationForm.FormD))
        {
            if (CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark)
                continue;
            sb.Append(c < ' ' ? ' ' : c > '\u00FF' ? '?' : c);
        }

        return sb.ToString();
    }
}
