/*
 * Builds a read-only window for one document, found by number and type in the OFD table and read
 * in a single short-lived context. The upper part shows fields in a fixed order, and the lower
 * part shows the stored receipt PDF.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraPdfViewer;
using ZalneVo.Ofd.Data;

namespace ZalneVo.Ofd.Views
{
    /// <summary>
    /// Shows a stored sale or refund document: its fiscal data and its receipt. A document with no
    /// stored record shows its number and type with empty fiscal data.
    /// </summary>
    public class SaleView : XtraForm
    {
        public SaleView(int docId, string docType)
        {
            OFD doc;
            using (var db = new DatabaseContext(Session.ConnectionString))
                doc = db.OFD.FirstOrDefault(f => f.DocID == docId && f.DocType == docType) ?? new OFD { DocID = docId, DocType = docType };

            var layoutControl = new LayoutControl { Dock = DockStyle.Top, Height = 200 };
            AddField(layoutControl, "Документ", doc.DocType + " №" + doc.DocID);
            AddField(layoutControl, "Виртуал касса", doc.VCNumber);
            AddField(layoutControl, "Терминал", doc.TerminalId);
            AddField(layoutControl, "Номер чека", doc.ReceiptSeq);
            AddField(layoutControl, "Фискальный признак", doc.FiscalSign);
            AddField(layoutControl, "QR код", doc.QrCodeURL);
            // ID 0 marks the blank record, so the send time shows empty rather than the default
            // DateTime.
            AddField(layoutControl, "Время отправки", doc.ID == 0 ? "" : doc.SendTime.ToString("g"));

            var pdfViewer = new PdfViewer { Dock = DockStyle.Fill };
            // A null Paycheck leaves the viewer empty.
            if (doc.Paycheck != null)
                pdfViewer.LoadDocument(new MemoryStream(doc.Paycheck));

            // The viewer fills the space, so it is added before the top-docked layout.
            Controls.Add(pdfViewer);
            Controls.Add(layoutControl);
            ClientSize = new System.Drawing.Size(520, 600);
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            // The title uses the docType argument, and any type other than "refund" reads as a
            // sale.
            Text = "Виртуальная касса | " + (docType == "refund" ? "Возврат" : "Продажа") + " №" + docId;
        }

        private static void AddField(LayoutControl layoutControl, string caption, string value)
        {
            var edit = new TextEdit { EditValue = value };
            edit.Properties.ReadOnly = true;
            // Each field is appended to the root group with a 150x20 caption, in call order.
            layoutControl.Root.Items.Add(new LayoutControlItem { Control = edit, Text = caption, TextSize = new System.Drawing.Size(150, 20) });
        }
    }
}
