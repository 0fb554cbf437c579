// Stand-in for the fiscal module's printed forms: writes the paycheck and Z report the module
// sends back (base64) as a one-page PDF of plain text lines in Helvetica.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace OfdServer
{
    public static class PdfPaycheck
    {
        const string Cyr = "абвгдеёжзийклмнопрстуфхцчшщъыьэюяўқғҳ";
        static readonly string[] Lat = { "a", "b", "v", "g", "d", "e", "yo", "zh", "z", "i", "y", "k", "l", "m", "n", "o", "p", "r", "s", "t", "u", "f", "kh", "ts", "ch", "sh", "shch", "", "y", "", "e", "yu", "ya", "o'", "q", "g'", "h" };

        /// <summary>Cyrillic is transliterated, other non-ASCII letters become '?'.</summary>
        static string Ascii(string s)
        {
            var sb = new StringBuilder();
            foreach (var c in s ?? "")
            {
                int i = Cyr.IndexOf(char.ToLowerInvariant(c));
                if (i >= 0)
                {
                    var t = Lat[i];
                    sb.Append(char.IsUpper(c) && t.Length > 0 ? char.ToUpperInvariant(t[0]) + t.Substring(1) : t);
                }
                else if (char.IsWhiteSpace(c)) sb.Append(' ');
                else sb.Append(c < 128 ? c : '?');
            }
            return sb.ToString().Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        }

        /// <summary>Base64 of a page as wide as the printer's paper (mm), one text line per entry.</summary>
        public static string Build(int printerSize, IList<string> lines)
        {
            var inv = CultureInfo.InvariantCulture;
            double width = (printerSize > 0 ? printerSize : 80) * 72 / 25.4, height = 40 + 11 * lines.Count;
            var text = new StringBuilder();
            text.AppendFormat(inv, "BT /F1 8 Tf 11 TL 8 {0:0.##} Td\n", height - 20);
            foreach (var l in lines)
                text.Append('(').Append(Ascii(l)).Append(") Tj T*\n");
            text.Append("ET");

            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                string.Format(inv, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0:0.##} {1:0.##}] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>", width, height),
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Length " + text.Length + " >>\nstream\n" + text + "\nendstream",
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (var o in offsets)
                pdf.Append(o.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Convert.ToBase64String(Encoding.ASCII.GetBytes(pdf.ToString()));
        }
    }
}
