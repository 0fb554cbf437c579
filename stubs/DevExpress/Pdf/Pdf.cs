// Stand-in for DevExpress.Pdf and DevExpress.XtraPdfViewer: the viewer shows the text lines of a
// PDF's uncompressed content streams ("(text) Tj") in a read-only text box, and Print writes the
// PDF it loaded to printers/default-<n>.pdf under the current folder.
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Pdf;

namespace DevExpress.Pdf
{
    public enum PdfPrintPageOrientation { Auto, Portrait, Landscape }
    public enum PdfPrintScaleMode { ActualSize, Fit, CustomScale }

    public class PdfPrinterSettings
    {
        public PdfPrintPageOrientation PageOrientation { get; set; }
        public PdfPrintScaleMode ScaleMode { get; set; }
    }
}

namespace DevExpress.XtraPdfViewer
{
    public class PdfViewer : Panel
    {
        readonly TextBox page = new TextBox { Multiline = true, AutoSize = false, Dock = DockStyle.Fill, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9) };
        byte[] document;

        public PdfViewer() { Controls.Add(page); }

        public void LoadDocument(Stream stream)
        {
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            document = copy.ToArray();
            var text = Encoding.GetEncoding(1252).GetString(document);
            page.Lines = Regex.Matches(text, @"\(((?:\\.|[^\\)])*)\)\s*Tj").Cast<Match>()
                .Select(m => Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1")).ToArray();
        }

        public void Print(PdfPrinterSettings settings)
        {
            Directory.CreateDirectory("printers");
            int n = Directory.GetFiles("printers", "default-*.pdf").Length + 1;
            File.WriteAllBytes(Path.Combine("printers", "default-" + n + ".pdf"), document);
        }
    }
}
