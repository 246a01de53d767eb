// Stand-in for the institute's web API server(s): the files it hands out are made from the data,
// a PDF page with the document's own lines of text.
using System.Text;

namespace A1WebApi;

public static class Pdf
{
    private static readonly Encoding Latin1 = Encoding.Latin1;

    /// <summary>A one-page PDF (Helvetica, WinAnsi) showing the given lines.</summary>
    public static byte[] Text(params string[] lines)
    {
        var content = "BT /F1 14 Tf 50 780 Td 20 TL " + string.Concat(lines.Select(l => $"({Escape(l)}) Tj T* ")) + "ET";
        string[] objects =
        [
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
            $"<< /Length {Latin1.GetByteCount(content)} >>\nstream\n{content}\nendstream",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
        ];
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (var i = 0; i < objects.Length; i++)
        {
            offsets.Add(Latin1.GetByteCount(pdf.ToString()));
            pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
        }
        var xref = Latin1.GetByteCount(pdf.ToString());
        pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
        offsets.ForEach(o => pdf.Append($"{o:D10} 00000 n \n"));
        pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return Latin1.GetBytes(pdf.ToString());
    }

    /// <summary>A PDF for a file name ending in .pdf, else the lines as UTF-8 text.</summary>
    public static byte[] File(string dateiname, params string[] lines) =>
        dateiname.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) ? Text(lines) : Encoding.UTF8.GetBytes(string.Join("\n", lines));

    public static string Size(byte[] bytes) => $"{Math.Max(1, bytes.Length / 1024)} KB";

    private static string Escape(string text) => text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
}
