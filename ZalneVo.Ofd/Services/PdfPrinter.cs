/*
 * Prints PDF bytes through a DevExpress viewer in portrait, scaled to fit the page. All errors are
 * swallowed, so callers cannot tell whether anything printed.
 */
using DevExpress.Pdf;
using DevExpress.XtraPdfViewer;
using System.IO;

namespace ZalneVo.Ofd.Services
{
    public static class PdfPrinter
    {
        public static void Print(byte[] contentBytes)
        {
            try
            {
                using (PdfViewer viewer = new PdfViewer())
                using (MemoryStream stream = new MemoryStream(contentBytes))
                {
                    viewer.LoadDocument(stream);

                    viewer.Print(new PdfPrinterSettings()
                    {
                        PageOrientation = PdfPrintPageOrientation.Portrait,
                        ScaleMode = DevExpress.Pdf.PdfPrintScaleMode.Fit
                    });
                }
            }
            catch { }
        }
    }
}
