/*
 * Builds an 80 mm roll-paper receipt for one Order, with a header table of order data, a list of
 * order items, a payments block headed by the totals and a footer with an optional QR code.
 * InitializeComponent lays out the bands and binds cells by expression to Order fields through
 * bindingSource1. The constructor then narrows the Items list, gives the order instance to
 * bindingSource1 and shows or hides sub-bands from PrintSettings and order values. The Items and
 * Payments detail reports read the same binding source through the "Items" and "Payments" data
 * members.
 */
#region Using

using System;
using System.Drawing;
using System.Linq;
using Evlalix.Cafe.Library.Enums;
using Evlalix.Cafe.Library.Models;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.BarCode;
using DevExpress.XtraReports.UI;

#endregion

namespace Evlalix.Cafe.Report
{
    /// <summary>
    /// This is an 80 mm roll-paper receipt, printed as a pre-bill while the order has no close
    /// date.
    /// </summary>
    public class ChequePrint80 : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// Owns bindingSource1, which is created with it; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DetailBand Detail;
        private TopMarginBand TopMargin;
        private BottomMarginBand BottomMargin;
        /// <summary>
        /// The only data source for the report and both detail reports; the designer types it as
        /// Order, and the constructor swaps in the real instance.
        /// </summary>
        private System.Windows.Forms.BindingSource bindingSource1;
        private XRTable xrTable1;
        private XRTableRow xrTableRow2;
        private XRTableCell xrTableCell3;
        private XRTableCell xrTableCell4;
        private XRTableRow xrTableRow3;
        private XRTableCell xrTableCell5;
        /// <summary>
        /// Bound to ClosedDate, so on a pre-bill it shows the time the constructor stamps.
        /// </summary>
        private XRTableCell xrTableCellChequePrintTime;
        private XRTable xrTable3;
        private XRTableRow xrTableRow6;
        private XRTableCell xrTableCell13;
        private XRTableCell xrTableCell14;
        private XRTableCell xrTableCell15;
        private XRTableCell xrTableCell16;
        private XRControlStyle xrControlStyle1;
        private XRControlStyle xrControlStyle2;
        private XRLine xrLine3;
        private XRLine xrLine2;
        private ReportFooterBand ReportFooter;
        /// <summary>
        /// Sits in the Payments group header and shows Total, TableServicePercentage as "{0:0%}"
        /// (0.1 prints "10%") and Invoice.
        /// </summary>
        private XRTable table_Payments;
        private XRTableRow xrTableRow7;
        private XRTableCell xrTableCell17;
        private XRTableCell xrTableCell18;
        private XRTableRow xrTableRow8;
        private XRTableCell xrTableCell19;
        private XRTableCell xrTableCell20;
        private XRTableRow xrTableRow9;
        private XRTableCell xrTableCell21;
        private XRTableCell xrTableCell22;
        /// <summary>
        /// Repeats Detail1 once per entry of the order's Items list.
        /// </summary>
        private DetailReportBand DetailReport;
        private DetailBand Detail1;
        private XRTable xrTable2;
        private XRTableRow xrTableRow5;
        private XRTableCell xrTableCell11;
        private XRTableCell xrTableCell9;
        private XRTableCell xrTableCell10;
        private XRTableCell xrTableCell12;
        private XRControlStyle xrControlStyle3;
        private XRTableRow xrTableRow4;
        /// <summary>
        /// Reads "Чек №" unless the order has no close date, when the constructor relabels it.
        /// </summary>
        private XRTableCell label_HeaderChequeNumber;
        /// <summary>
        /// Formatted "{0:###000}", so Number 7 prints "007" and 1234 prints "1234".
        /// </summary>
        private XRTableCell label_ChequeNumber;
        private XRLabel Label_SalesPoint;
        private XRLabel Label_Cafe;
        private XRLine xrLine1;
        private XRTableRow xrTableRow1;
        private XRTableCell xrTableCell1;
        private XRTableCell xrTableCell2;
        private XRTableRow xrTableRow10;
        private XRTableCell xrTableCell6;
        private XRTableCell xrTableCell23;
        private XRLabel xrLabel1;
        private GroupHeaderBand GroupHeader1;
        private XRLine xrLine4;
        /// <summary>
        /// Holds the QR code, its caption and the large order number; the constructor decides
        /// whether it shows.
        /// </summary>
        private SubBand sub_TelegramBot;
        /// <summary>
        /// The designer text is only a default; the constructor replaces it whenever this band is
        /// shown.
        /// </summary>
        private XRBarCode qrcode_TelegramBot;
        private XRLabel xrLabel2;
        private ReportHeaderBand ReportHeader;
        private SubBand band_Logo;
        /// <summary>
        /// Holds the cafe name label; hidden when a logo is set.
        /// </summary>
        private SubBand band_CafeName;
        private SubBand SubBand3;
        private XRPictureBox picture_Logo;
        private XRLine xrLine5;
        private SubBand sub_Footer;
        /// <summary>
        /// Shows the Client's name, phone, region and address line through nested bindings.
        /// </summary>
        private SubBand band_Delivery;
        private XRTable xrTable5;
        private XRTableRow xrTableRow11;
        private XRTableCell xrTableCell24;
        private XRTableCell xrTableCell25;
        private XRTableRow xrTableRow12;
        private XRTableCell xrTableCell26;
        private XRTableCell xrTableCell27;
        private XRTableRow xrTableRow13;
        private XRTableCell xrTableCell28;
        private XRTableCell xrTableCell29;
        private XRTableRow xrTableRow14;
        private XRTableCell xrTableCell30;
        private XRTableCell xrTableCell31;
        private XRLine xrLine6;
        private SubBand sub_Notes;
        /// <summary>
        /// Starts with RTF loaded from resources, which stays unseen when the footer setting is
        /// blank because sub_Footer is then hidden.
        /// </summary>
        private XRRichText label_Footer;
        /// <summary>
        /// Repeats Detail2 for each payment, sorted ascending by SortIndex, with table_Payments in
        /// the group header above the rows.
        /// </summary>
        private DetailReportBand DetailReport1;
        private DetailBand Detail2;
        private XRTable xrTable4;
        private XRTableRow xrTableRow20;
        private XRTableCell xrTableCell40;
        private XRTableCell xrTableCell41;
        private GroupHeaderBand GroupHeader2;
        private GroupFooterBand GroupFooter1;
        private XRControlStyle xrControlStyle4;
        private XRLabel xrLabel3;
        /// <summary>
        /// Prints the order number at 24 pt beside the QR code, with the same three-digit padding
        /// as label_ChequeNumber.
        /// </summary>
        private XRLabel xrLabel4;

        /// <summary>
        /// The order and its Items must be non-null. The order is changed in place.
        /// </summary>
        public ChequePrint80(Order order)
        {
            // This must run first, because every control set below is created here.
            InitializeComponent();

            // Если дата закрытия не определена, значит данный чек напечатан временно для клиента
            if (order.ClosedDate == null)
            {
                // The pre-bill heading replaces the designer's "Чек №".
                label_HeaderChequeNumber.Text = "ПРЕЧЕК №";
                // The bold font is derived from the report font, Tahoma 9.
                label_HeaderChequeNumber.Font = new Font(this.Font, FontStyle.Bold);

                // Stamping the current time makes the "Чек напечатан" row show the print time on a
                // pre-bill. The caller's order keeps this value after the report is built.
                order.ClosedDate = DateTime.Now;
            }

            // This replaces the caller's Items list, so only printed, non-deleted items are listed
            // and counted. It must come before binding, because the Items detail band reads this
            // list.
            order.Items = order.Items.Where(w => w.State == OrderItemState.Ordered && !w.IsDeleted).ToList();
            // The report, both detail reports and every expression binding read from this
            // instance.
            bindingSource1.DataSource = order;

            // This label lives in band_CafeName, so it only prints when no logo is set.
            Label_Cafe.Text = PrintSettings.Cafe;
            // This clears the designer's placeholder address so it never prints.
            Label_SalesPoint.Text = "";

            // Если есть текст в колонтитуре - показываем контрол
            if (!string.IsNullOrWhiteSpace(PrintSettings.ChequeFooter))
            {
                // The footer format is picked by prefix: "{\rtf" means RTF, "<" means HTML, and
                // anything else is split into plain lines with blank lines dropped.
                if (PrintSettings.ChequeFooter.StartsWith("{\\rtf"))
                    label_Footer.Rtf = PrintSettings.ChequeFooter;
                else if (PrintSettings.ChequeFooter.StartsWith("<"))
                    label_Footer.Html = PrintSettings.ChequeFooter;
                else
                    label_Footer.Lines = PrintSettings.ChequeFooter.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            }

            // This uses the same whitespace test as the footer branch, so a blank setting hides
            // the band that holds the footer.
            sub_Footer.Visible = !string.IsNullOrWhiteSpace(PrintSettings.ChequeFooter);

            // Если это доставка, показываем дополнительны информацию
            band_Delivery.Visible = order.Client != null;

            // Notes made only of spaces still show this band, since only null or empty text hides
            // it.
            sub_Notes.Visible = !string.IsNullOrEmpty(order.Notes);

            // Exactly one of the logo band and the name band stays visible.
            if (PrintSettings.Logo != null)
            {
                band_CafeName.Visible = false;
                // ZoomImage sizing keeps the logo's proportions within the 300-high band.
                picture_Logo.Image = PrintSettings.Logo;
            }
            else
            {
                band_Logo.Visible = false;
            }

            // QrCodeText is a format string with the order number at {0}, so "...start={0}" with
            // Number 42 gives "...start=42". Any other unescaped brace makes string.Format throw.
            if (PrintSettings.PrintQrCode && !string.IsNullOrWhiteSpace(PrintSettings.QrCodeText))
            {
                sub_TelegramBot.Visible = true;
                // The designer text is replaced here by the formatted setting.
                qrcode_TelegramBot.Text = string.Format(PrintSettings.QrCodeText, order.Number);
            }
            else
            {
                // The band is hidden when QR printing is off or the text is blank.
                sub_TelegramBot.Visible = false;
            }
        }

        /// <summary>
        /// Releases the container, and with it bindingSource1, before the base report cleans up its
        /// own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Units are tenths of a millimetre (Dpi 254). The page is 719 wide, and with margins of 2
        /// and 5 that leaves 712, which fits the 708.57-wide controls.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            QRCodeGenerator qrCodeGenerator1 = new QRCodeGenerator();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChequePrint80));
            Detail = new DetailBand();
            xrTable3 = new XRTable();
            xrTableRow6 = new XRTableRow();
            xrTableCell13 = new XRTableCell();
            xrTableCell14 = new XRTableCell();
            xrTableCell15 = new XRTableCell();
            xrTableCell16 = new XRTableCell();
            TopMargin = new TopMarginBand();
            xrLine1 = new XRLine();
            Label_SalesPoint = new XRLabel();
            Label_Cafe = new XRLabel();
            xrTable1 = new XRTable();
            xrTableRow4 = new XRTableRow();
            label_HeaderChequeNumber = new XRTableCell();
            label_ChequeNumber = new XRTableCell();
            xrTableRow1 = new XRTableRow();
            xrTableCell1 = new XRTableCell();
            xrTableCell2 = new XRTableCell();
            xrTableRow10 = new XRTableRow();
            xrTableCell6 = new XRTableCell();
            xrTableCell23 = new XRTableCell();
            xrTableRow2 = new XRTableRow();
            xrTableCell3 = new XRTableCell();
            xrTableCell4 = new XRTableCell();
            xrTableRow3 = new XRTableRow();
            xrTableCell5 = new XRTableCell();
            xrTableCellChequePrintTime = new XRTableCell();
            xrLabel1 = new XRLabel();
            BottomMargin = new BottomMarginBand();
            table_Payments = new XRTable();
            xrTableRow7 = new XRTableRow();
            xrTableCell17 = new XRTableCell();
            xrTableCell18 = new XRTableCell();
            xrTableRow8 = new XRTableRow();
            xrTableCell19 = new XRTableCell();
            xrTableCell20 = new XRTableCell();
            xrTableRow9 = new XRTableRow();
            xrTableCell21 = new XRTableCell();
            xrTableCell22 = new XRTableCell();
            xrLine3 = new XRLine();
            xrLine2 = new XRLine();
            xrControlStyle1 = new XRControlStyle();
            xrControlStyle2 = new XRControlStyle();
            ReportFooter = new ReportFooterBand();
            sub_TelegramBot = new SubBand();
            xrLabel2 = new XRLabel();
            qrcode_TelegramBot = new XRBarCode();
            sub_Footer = new SubBand();
            label_Footer = new XRRichText();
            DetailReport = new DetailReportBand();
            Detail1 = new DetailBand();
            xrLabel3 = new XRLabel();
            xrTable2 = new XRTable();
            xrTableRow5 = new XRTableRow();
            xrTableCell11 = new XRTableCell();
            xrTableCell9 = new XRTableCell();
            xrTableCell10 = new XRTableCell();
            xrTableCell12 = new XRTableCell();
            bindingSource1 = new System.Windows.Forms.BindingSource(components);
            xrControlStyle3 = new XRControlStyle();
            GroupHeader1 = new GroupHeaderBand();
            band_Delivery = new SubBand();
            xrLine6 = new XRLine();
            xrTable5 = new XRTable();
            xrTableRow11 = new XRTableRow();
            xrTableCell24 = new XRTableCell();
            xrTableCell25 = new XRTableCell();
            xrTableRow12 = new XRTableRow();
            xrTableCell26 = new XRTableCell();
            xrTableCell27 = new XRTableCell();
            xrTableRow13 = new XRTableRow();
            xrTableCell28 = new XRTableCell();
            xrTableCell29 = new XRTableCell();
            xrTableRow14 = new XRTableRow();
            xrTableCell30 = new XRTableCell();
            xrTableCell31 = new XRTableCell();
            sub_Notes = new SubBand();
            xrLine4 = new XRLine();
            ReportHeader = new ReportHeaderBand();
            band_Logo = new SubBand();
            picture_Logo = new XRPictureBox();
            band_CafeName = new SubBand();
            SubBand3 = new SubBand();
            xrLine5 = new XRLine();
            DetailReport1 = new DetailReportBand();
            Detail2 = new DetailBand();
            xrTable4 = new XRTable();
            xrTableRow20 = new XRTableRow();
            xrTableCell40 = new XRTableCell();
            xrTableCell41 = new XRTableCell();
            GroupHeader2 = new GroupHeaderBand();
            GroupFooter1 = new GroupFooterBand();
            xrControlStyle4 = new XRControlStyle();
            xrLabel4 = new XRLabel();
            ((System.ComponentModel.ISupportInitialize)xrTable3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)xrTable1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)table_Payments).BeginInit();
            ((System.ComponentModel.ISupportInitialize)label_Footer).BeginInit();
            ((System.ComponentModel.ISupportInitialize)xrTable2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)bindingSource1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)xrTable5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)xrTable4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            //
            // Detail
            //
            Detail.Controls.AddRange(new XRControl[] { xrTable3 });
            Detail.Dpi = 254F;
            Detail.HeightF = 50.27083F;
            Detail.Name = "Detail";
            Detail.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            Detail.TextAlignment = TextAlignment.TopLeft;
            //
            // xrTable3
            //
            xrTable3.BorderDashStyle = BorderDashStyle.Dash;
            xrTable3.Borders = BorderSide.None;
            xrTable3.Dpi = 254F;
            xrTable3.Font = new Font("Tahoma", 8.25F, FontStyle.Italic);
            xrTable3.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrTable3.Name = "xrTable3";
            xrTable3.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            xrTable3.Rows.AddRange(new XRTableRow[] { xrTableRow6 });
            xrTable3.SizeF = new SizeF(708.5678F, 50.27082F);
            xrTable3.StyleName = "xrControlStyle1";
            xrTable3.StylePriority.UseBorderDashStyle = false;
            xrTable3.StylePriority.UseBorders = false;
            xrTable3.StylePriority.UseFont = false;
            xrTable3.StylePriority.UseForeColor = false;
            xrTable3.StylePriority.UsePadding = false;
            //
            // xrTableRow6
            //
            xrTableRow6.Cells.AddRange(new XRTableCell[] { xrTableCell13, xrTableCell14, xrTableCell15, xrTableCell16 });
            xrTableRow6.Dpi = 254F;
            xrTableRow6.Name = "xrTableRow6";
            xrTableRow6.Weight = 1D;
            //
            // xrTableCell13
            //
            xrTableCell13.Dpi = 254F;
            xrTableCell13.Name = "xrTableCell13";
            xrTableCell13.Padding = new PaddingInfo(16, 0, 0, 0, 254F);
            xrTableCell13.StylePriority.UsePadding = false;
            xrTableCell13.StylePriority.UseTextAlignment = false;
            xrTableCell13.Text = "Наименование";
            xrTableCell13.TextAlignment = TextAlignment.MiddleLeft;
            xrTableCell13.Weight = 1.2626167719651298D;
            //
            // xrTableCell14
            //
            xrTableCell14.Dpi = 254F;
            xrTableCell14.Name = "xrTableCell14";
            xrTableCell14.Padding = new PaddingInfo(0, 4, 0, 0, 254F);
            xrTableCell14.StylePriority.UsePadding = false;
            xrTableCell14.StylePriority.UseTextAlignment = false;
            xrTableCell14.Text = "Кол-во";
            xrTableCell14.TextAlignment = TextAlignment.MiddleRight;
            xrTableCell14.Weight = 0.3580021114786601D;
            //
            // xrTableCell15
            //
            xrTableCell15.Dpi = 254F;
            xrTableCell15.Name = "xrTableCell15";
            xrTableCell15.Padding = new PaddingInfo(0, 4, 0, 0, 254F);
            xrTableCell15.StylePriority.UsePadding = false;
            xrTableCell15.StylePriority.UseTextAlignment = false;
            xrTableCell15.Text = "Цена";
            xrTableCell15.TextAlignment = TextAlignment.MiddleRight;
            xrTableCell15.Weight = 0.44142475107253676D;
            //
            // xrTableCell16
            //
            xrTableCell16.Dpi = 254F;
            xrTableCell16.Name = "xrTableCell16";
            xrTableCell16.Padding = new PaddingInfo(0, 4, 0, 0, 254F);
            xrTableCell16.StylePriority.UsePadding = false;
            xrTableCell16.StylePriority.UseTextAlignment = false;
            xrTableCell16.Text = "Итого";
            xrTableCell16.TextAlignment = TextAlignment.MiddleRight;
            xrTableCell16.Weight = 0.5586864206301815D;
            //
            // TopMargin
            //
            TopMargin.Dpi = 254F;
            TopMargin.HeightF = 0F;
            TopMargin.Name = "TopMargin";
            TopMargin.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            TopMargin.TextAlignment = TextAlignment.TopLeft;
            //
            // xrLine1
            //
            xrLine1.Dpi = 254F;
            xrLine1.LineStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            xrLine1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 257.4807F);
            xrLine1.Name = "xrLine1";
            xrLine1.SizeF = new SizeF(708.5678F, 36.35635F);
            //
            // Label_SalesPoint
            //
            Label_SalesPoint.BorderDashStyle = BorderDashStyle.Dash;
            Label_SalesPoint.Borders = BorderSide.None;
            Label_SalesPoint.Dpi = 254F;
            Label_SalesPoint.Font = new Font("Calibri", 8.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            Label_SalesPoint.LocationFloat = new DevExpress.Utils.PointFloat(0.4321845F, 52.47014F);
            Label_SalesPoint.Name = "Label_SalesPoint";
            Label_SalesPoint.Padding = new PaddingInfo(4, 4, 0, 0, 254F);
            Label_SalesPoint.SizeF = new SizeF(708.5677F, 49.5644F);
            Label_SalesPoint.StylePriority.UseBorderDashStyle = false;
            Label_SalesPoint.StylePriority.UseBorders = false;
            Label_SalesPoint.StylePriority.UseFont = false;
            Label_SalesPoint.StylePriority.UseTextAlignment = false;
            Label_SalesPoint.Text = "www.sample-pos.example";
            Label_SalesPoint.TextAlignment = TextAlignment.TopCenter;
            //
            // Label_Cafe
            //
            Label_Cafe.Dpi = 254F;
            Label_Cafe.Font = new Font("Calibri", 14F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            Label_Cafe.LocationFloat = new DevExpress.Utils.PointFloat(0.4321899F, 0F);
            Label_Cafe.Name = "Label_Cafe";
            Label_Cafe.Padding = new PaddingInfo(4, 4, 0, 0, 254F);
            Label_Cafe.SizeF = new SizeF(708.5678F, 52.47017F);
            Label_Cafe.StylePriority.UseFont = false;
            Label_Cafe.StylePriority.UseTextAlignment = false;
            Label_Cafe.Text = "ZalneVo";
            Label_Cafe.TextAlignment = TextAlignment.MiddleCenter;
            //
            // xrTable1
            //
            xrTable1.BorderWidth = 0F;
            xrTable1.Dpi = 254F;
            xrTable1.Font = new Font("Tahoma", 8.75F);
            xrTable1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 36.35635F);
            xrTable1.Name = "xrTable1";
            xrTable1.Rows.AddRange(new XRTableRow[] { xrTableRow4, xrTableRow1, xrTableRow10, xrTableRow2, xrTableRow3 });
            xrTable1.SizeF = new SizeF(708.5678F, 221.1243F);
            xrTable1.StylePriority.UseBorderWidth = false;
            xrTable1.StylePriority.UseFont = false;
            xrTable1.StylePriority.UseTextAlignment = false;
            xrTable1.TextAlignment = TextAlignment.MiddleLeft;
            //
            // xrTableRow4
            //
            xrTableRow4.Cells.AddRange(new XRTableCell[] { label_HeaderChequeNumber, label_ChequeNumber });
            xrTableRow4.Dpi = 254F;
            xrTableRow4.Name = "xrTableRow4";
            xrTableRow4.Weight = 1D;
            //
            // label_HeaderChequeNumber
            //
            label_HeaderChequeNumber.Dpi = 254F;
            label_HeaderChequeNumber.Name = "label_HeaderChequeNumber";
            label_HeaderChequeNumber.Padding = new PaddingInfo(16, 0, 0, 0, 254F);
            label_HeaderChequeNumber.StylePriority.UseForeColor = false;
            label_HeaderChequeNumber.StylePriority.UsePadding = false;
            label_HeaderChequeNumber.Text = "Чек №";
            label_HeaderChequeNumber.Weight = 1.2631588861603438D;
            //
            // label_ChequeNumber
            //
            label_ChequeNumber.Dpi = 254F;
            label_ChequeNumber.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "[Number]") });
            label_ChequeNumber.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            label_ChequeNumber.Name = "label_ChequeNumber";
            label_ChequeNumber.StylePriority.UseFont = false;
            label_ChequeNumber.StylePriority.UseTextAlignment = false;
            label_ChequeNumber.TextAlignment = TextAlignment.MiddleLeft;
            label_ChequeNumber.TextFormatString = "{0:###000}";
            label_ChequeNumber.Weight = 1.7368411138396562D;
            //
            // xrTableRow1
            //
            xrTableRow1.Cells.AddRange(new XRTableCell[] { xrTableCell1, xrTableCell2 });
            xrTableRow1.Dpi = 254F;
            xrTableRow1.Name = "xrTableRow1";
            xrTableRow1.Weight = 1D;
            //
            // xrTableCell1
            //
            xrTableCell1.Dpi = 254F;
            xrTableCell1.Name = "xrTableCell1";
            xrTableCell1.Padding = new PaddingInfo(16, 0, 0, 0, 254F);
            xrTableCell1.StylePriority.UsePadding = false;
            xrTableCell1.Text = "Номер стола";
            xrTableCell1.Weight = 1.2631588861603438D;
            //
            // xrTableCell2
            //
            xrTableCell2.Dpi = 254F;
            xrTableCell2.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "[Table]") });
            xrTableCell2.Font = new Font("Tahoma", 8.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            xrTableCell2.Name = "xrTableCell2";
            xrTableCell2.StylePriority.UseFont = false;
            xrTableCell2.StylePriority.UseTextAlignment = false;
            xrTableCell2.TextAlignment = TextAlignment.MiddleLeft;
            xrTableCell2.Weight = 1.7368411138396562D;
            //
            // xrTableRow10
            //
            xrTableRow10.Cells.AddRange(new XRTableCell[] { xrTableCell6, xrTableCell23 });
            xrTableRow10.Dpi = 254F;
            xrTableRow10.Name = "xrTableRow10";
            xrTableRow10.Weight = 1D;
            //
            // xrTableCell6
            //
            xrTableCell6.Dpi = 254F;
            xrTableCell6.Name = "xrTableCell6";
            xrTableCell6.Padding = new PaddingInfo(16, 0, 0, 0, 254F);
            xrTableCell6.StylePriority.UsePadding = false;
            xrTableCell6.Text = "Официант";
            xrTableCell6.Weight = 1.2631588861603438D;
            //
            // xrTableCell23
            //
            xrTableCell23.Dpi = 254F;
            xrTableCell23.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "[Waiter]") });
            xrTableCell23.Font = new Font("Tahoma", 8.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            xrTableCell23.Name = "xrTableCell23";
            xrTableCell23.StylePriority.UseFont = false;
            xrTableCell23.StylePriority.UseTextAlignment = false;
            xrTableCell23.TextAlignment = TextAlignment.MiddleLeft;
            xrTableCell23.Weight = 1.7368411138396562D;
            //
            // xrTableRow2
            //
            xrTableRow2.Cells.AddRange(new XRTableCell[] { xrTableCell3, xrTableCell4 });
            xrTableRow2.Dpi = 254F;
            xrTableRow2.Name = "xrTableRow2";
            xrTableRow2.Weight = 1D;
            //
            // xrTableCell3
            //
            xrTableCell3.Dpi = 254F;
            xrTableCell3.Name = "xrTableCell3";
            xrTableCell3.Padding = new PaddingInfo(16, 0, 0, 0, 254F);
            xrTableCell3.StylePriority.UseForeColor = false;
            xrTableCell3.StylePriority.UsePadding = false;
            xrTableCell3.Text = "Открыт";
            xrTableCell3.Weight = 1.2631588861603438D;
            //
            // xrTableCell4
            //
            xrTableCell4.Dpi = 254F;
            xrTableCell4.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "[OpenDate]") });
            xrTableCell4.Font = new Font("Tahoma", 8.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            xrTableCell4.Name = "xrTableCell4";
            xrTableCell4.StylePriority.UseFont = false;
            xrTableCell4.StylePriority.UseTextAlignment = false;
            xrTableCell4.Text = "xrTableCell4";
            xrTableCell4.TextAlignment = TextAlignment.MiddleLeft;
            xrTableCell4.TextFormatString = "{0:dd.MM.yyyy   HH:mm}";
            xrTableCell4.Weight = 1.7368411138396562D;
            //
            // xrTableRow3
            //
            xrTableRow3.Cells.AddRange(new XRTableCell[] { xrTableCell5, xrTableCellChequePrintTime });
            xrTableRow3.Dpi = 254F;
            xrTableRow3.Name = "xrTableRow3";
            xrTableRow3.Weight = 1D;
            //
            // xrTableCell5
            //
            xrTableCell5.Dpi = 254F;
            xrTableCell5.Name = "xrTableCell5";
            xrTableCell5.Padding = new PaddingInfo(16, 0, 0, 0, 254F);
            xrTableCell5.StylePriority.UseForeColor = false;
            xrTableCell5.StylePriority.UsePadding = false;
            xrTableCell5.Text = "Чек напечатан";
            xrTableCell5.Weight = 1.2631588861603438D;
            //
            // xrTableCellChequePrintTime
            //
            xrTableCellChequePrintTime.Dpi = 254F;
            xrTableCellChequePrintTime.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "[ClosedDate]") });
            xrTableCellChequePrintTime.Font = new Font("Tahoma", 8.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            xrTableCellChequePrintTime.Name = "xrTableCellChequePrintTime";
            xrTableCellChequePrintTime.StylePriority.UseFont = false;
            xrTableCellChequePrintTime.StylePriority.UseTextAlignment = false;
            xrTableCellChequePrintTime.TextAlignment = TextAlignment.MiddleLeft;
            xrTableCellChequePrintTime.TextFormatString = "{0:dd.MM.yyyy   HH:mm}";
            xrTableCellChequePrintTime.Weight = 1.736841113839656D;
            //
            // xrLabel1
            //
            xrLabel1.AutoWidth = true;
            xrLabel1.CanShrink = true;
            xrLabel1.Dpi = 254F;
            xrLabel1.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "[Notes]") });
            xrLabel1.LocationFloat = new DevExpress.Utils.PointFloat(0.8646315F, 0F);
            xrLabel1.Multiline = true;
            xrLabel1.Name = "xrLabel1";
            xrLabel1.Padding = new PaddingInfo(5, 5, 0, 0, 254F);
            xrLabel1.SizeF = new SizeF(708.1354F, 47.27963F);
            xrLabel1.StylePriority.UseTextAlignment = false;
            xrLabel1.Text = "xrLabel1";
            xrLabel1.TextAlignment = TextAlignment.MiddleLeft;
            //
            // BottomMargin
            //
            BottomMargin.Dpi = 254F;
            BottomMargin.HeightF = 0F;
            BottomMargin.Name = "BottomMargin";
            BottomMargin.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            BottomMargin.TextAlignment = TextAlignment.TopLeft;
            //
            // table_Payments
            //
            table_Payments.Dpi = 254F;
            table_Payments.LocationFloat = new DevExpress.Utils.PointFloat(0.8646259F, 26.66999F);
            table_Payments.Name = "table_Payments";
            table_Payments.Rows.AddRange(new XRTableRow[] { xrTableRow7, xrTableRow8, xrTableRow9 });
            table_Payments.SizeF = new SizeF(708.5678F, 122.4101F);
            table_Payments.StyleName = "xrControlStyle3";
            //
            // xrTableRow7
            //
            xrTableRow7.Cells.AddRange(new XRTableCell[] { xrTableCell17, xrTableCell18 });
            xrTableRow7.Dpi = 254F;
            xrTableRow7.Name = "xrTableRow7";
            xrTableRow7.Weight = 1D;
            //
            // xrTableCell17
            //
            xrTableCell17.Dpi = 254F;
            xrTableCell17.Name = "xrTableCell17";
            xrTableCell17.Padding = new PaddingInfo(16, 0, 0, 0, 254F);
            xrTableCell17.StylePriority.UseForeColor = false;
            xrTableCell17.StylePriority.UsePadding = false;
            xrTableCell17.Text = "Итого";
            xrTableCell17.Weight = 1.692881665102461D;
            //
            // xrTableCell18
            //
            xrTableCell18.Dpi = 254F;
            xrTableCell18.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "[Total]") });
            xrTableCell18.Name = "xrTableCell18";
            xrTableCell18.StylePriority.UseTextAlignment = false;
            xrTableCell18.Text = "xrTableCell18";
            xrTableCell18.TextAlignment = TextAlignment.MiddleLeft;
            xrTableCell18.TextFormatString = "{0:#,#.##}";
            xrTableCell18.Weight = 1.3071183348975395D;
            //
            // xrTableRow8
            //
            xrTableRow8.Cells.AddRange(new XRTableCell[] { xrTableCell19, xrTableCell20 });
            xrTableRow8.Dpi = 254F;
            xrTableRow8.Name = "xrTableRow8";
            xrTableRow8.Weight = 1D;
            //
            // xrTableCell19
            //
            xrTableCell19.Dpi = 254F;
            xrTableCell19.Name = "xrTableCell19";
            xrTableCell19.Padding = new PaddingInfo(16, 0, 0, 0, 254F);
            xrTableCell19.StylePriority.UseForeColor = false;
            xrTableCell19.StylePriority.UsePadding = false;
            xrTableCell19.Text = "% за обcлуживание";
            xrTableCell19.Weight = 1.692881721414714D;
            //
            // xrTableCell20
            //
            xrTableCell20.Dpi = 254F;
            xrTableCell20.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "[TableServicePercentage]") });
            xrTableCell20.Name = "xrTableCell20";
            xrTableCell20.StylePriority.UseTextAlignment = false;
            xrTableCell20.Text = "xrTableCell20";
            xrTableCell20.TextAlignment = TextAlignment.MiddleLeft;
            xrTableCell20.TextFormatString = "{0:0%}";
            xrTableCell20.Weight = 1.3071182785852862D;
            //
            // xrTableRow9
            //
            xrTableRow9.Cells.AddRange(new XRTableCell[] { xrTableCell21, xrTableCell22 });
            xrTableRow9.Dpi = 254F;
            xrTableRow9.Name = "xrTableRow9";
            xrTableRow9.Weight = 1D;
            //
            // xrTableCell21
            //
            xrTableCell21.Dpi = 254F;
            xrTableCell21.Font = new Font("Tahoma", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            xrTableCell21.Name = "xrTableCell21";
            xrTableCell21.Padding = new PaddingInfo(16, 0, 0, 0, 254F);
            xrTableCell21.StylePriority.UseFont = false;
            xrTableCell21.StylePriority.UseForeColor = false;
            xrTableCell21.StylePriority.UsePadding = false;
            xrTableCell21.Text = "К оплате";
            xrTableCell21.Weight = 1.6928817214147143D;
            //
            // xrTableCell22
            //
            xrTableCell22.Dpi = 254F;
            xrTableCell22.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "[Invoice]") });
            xrTableCell22.Font = new Font("Tahoma", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            xrTableCell22.Name = "xrTableCell22";
            xrTableCell22.StylePriority.UseFont = false;
            xrTableCell22.StylePriority.UseTextAlignment = false;
            xrTableCell22.Text = "xrTableCell22";
            xrTableCell22.TextAlignment = TextAlignment.MiddleLeft;
            xrTableCell22.TextFormatString = "{0:#,#.##}";
            xrTableCell22.Weight = 1.3071182785852862D;
            //
            // xrLine3
            //
            xrLine3.Dpi = 254F;
            xrLine3.LocationFloat = new DevExpress.Utils.PointFloat(0.8646259F, 0F);
            xrLine3.Name = "xrLine3";
            xrLine3.SizeF = new SizeF(708.5677F, 33.42003F);
            //
            // xrLine2
            //
            xrLine2.Dpi = 254F;
            xrLine2.LocationFloat = new DevExpress.Utils.PointFloat(0.8646259F, 0F);
            xrLine2.Name = "xrLine2";
            xrLine2.SizeF = new SizeF(708.5677F, 26.67F);
            //
            // xrControlStyle1
            //
            xrControlStyle1.Font = new Font("Tahoma", 7F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            xrControlStyle1.Name = "xrControlStyle1";
            xrControlStyle1.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            xrControlStyle1.TextAlignment = TextAlignment.MiddleCenter;
            //
            // xrControlStyle2
            //
            xrControlStyle2.Font = new Font("Tahoma", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            xrControlStyle2.Name = "xrControlStyle2";
            xrControlStyle2.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            xrControlStyle2.TextAlignment = TextAlignment.MiddleRight;
            //
            // ReportFooter
            //
            ReportFooter.Dpi = 254F;
            ReportFooter.HeightF = 0F;
            ReportFooter.Name = "ReportFooter";
            ReportFooter.SubBands.AddRange(new SubBand[] { sub_TelegramBot, sub_Footer });
            //
            // sub_TelegramBot
            //
            sub_TelegramBot.Controls.AddRange(new XRControl[] { xrLabel4, xrLabel2, qrcode_TelegramBot });
            sub_TelegramBot.Dpi = 254F;
            sub_TelegramBot.HeightF = 308.3865F;
            sub_TelegramBot.Name = "sub_TelegramBot";
            //
            // xrLabel2
            //
            xrLabel2.Dpi = 254F;
            xrLabel2.LocationFloat = new DevExpress.Utils.PointFloat(373.3821F, 0F);
            xrLabel2.Multiline = true;
            xrLabel2.Name = "xrLabel2";
            xrLabel2.Padding = new PaddingInfo(5, 5, 0, 0, 254F);
            xrLabel2.SizeF = new SizeF(335.6178F, 174.331F);
            xrLabel2.StylePriority.UseTextAlignment = false;
            xrLabel2.Text = "Сканируйте QR-код для отслеживание заказа";
            xrLabel2.TextAlignment = TextAlignment.MiddleCenter;
            //
            // qrcode_TelegramBot
            //
            qrcode_TelegramBot.AutoModule = true;
            qrcode_TelegramBot.Dpi = 254F;
            qrcode_TelegramBot.LocationFloat = new DevExpress.Utils.PointFloat(0.8646112F, 0F);
            qrcode_TelegramBot.Module = 5.08F;
            qrcode_TelegramBot.Name = "qrcode_TelegramBot";
            qrcode_TelegramBot.Padding = new PaddingInfo(30, 10, 10, 10, 254F);
            qrcode_TelegramBot.ShowText = false;
            qrcode_TelegramBot.SizeF = new SizeF(372.5175F, 308.3865F);
            qrcode_TelegramBot.StylePriority.UsePadding = false;
            qrcode_TelegramBot.StylePriority.UseTextAlignment = false;
            qrCodeGenerator1.CompactionMode = QRCodeCompactionMode.Byte;
            qrcode_TelegramBot.Symbology = qrCodeGenerator1;
            qrcode_TelegramBot.Text = "https://telegram.me/ExampleOrderBot?start={0}";
            qrcode_TelegramBot.TextAlignment = TextAlignment.MiddleCenter;
            //
            // sub_Footer
            //
            sub_Footer.Controls.AddRange(new XRControl[] { label_Footer });
            sub_Footer.Dpi = 254F;
            sub_Footer.HeightF = 87.61192F;
            sub_Footer.Name = "sub_Footer";
            //
            // label_Footer
            //
            label_Footer.Dpi = 254F;
            label_Footer.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            label_Footer.LocationFloat = new DevExpress.Utils.PointFloat(0.8646302F, 0F);
            label_Footer.Name = "label_Footer";
            label_Footer.Padding = new PaddingInfo(5, 5, 0, 0, 254F);
            label_Footer.SerializableRtfString = resources.GetString("label_Footer.SerializableRtfString");
            label_Footer.SizeF = new SizeF(707.7029F, 87.61192F);
            //
            // DetailReport
            //
            DetailReport.Bands.AddRange(new Band[] { Detail1 });
            DetailReport.DataMember = "Items";
            DetailReport.DataSource = bindingSource1;
            DetailReport.Dpi = 254F;
            DetailReport.Level = 0;
            DetailReport.Name = "DetailReport";
            //
            // Detail1
            //
            Detail1.Controls.AddRange(new XRControl[] { xrLabel3, xrTable2 });
            Detail1.Dpi = 254F;
            Detail1.HeightF = 43.49997F;
            Detail1.Name = "Detail1";
            //
            // xrLabel3
            //
            xrLabel3.Dpi = 254F;
            xrLabel3.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "[Notes]") });
            xrLabel3.Font = new Font("Tahoma", 9F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(204)));
            xrLabel3.LocationFloat = new DevExpress.Utils.PointFloat(37.02653F, 38.49997F);
            xrLabel3.Multiline = true;
            xrLabel3.Name = "xrLabel3";
            xrLabel3.Padding = new PaddingInfo(5, 5, 0, 0, 254F);
            xrLabel3.SizeF = new SizeF(671.541F, 5F);
            xrLabel3.StylePriority.UseFont = false;
            xrLabel3.Text = "xrLabel3";
            //
            // xrTable2
            //
            xrTable2.Dpi = 254F;
            xrTable2.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            xrTable2.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrTable2.Name = "xrTable2";
            xrTable2.Rows.AddRange(new XRTableRow[] { xrTableRow5 });
            xrTable2.SizeF = new SizeF(708.5679F, 38.5F);
            xrTable2.StyleName = "xrControlStyle2";
            xrTable2.StylePriority.UseFont = false;
            //
            // xrTableRow5
            //
            xrTableRow5.Cells.AddRange(new XRTableCell[] { xrTableCell11, xrTableCell9, xrTableCell10, xrTableCell12 });
            xrTableRow5.Dpi = 254F;
            xrTableRow5.Name = "xrTableRow5";
            xrTableRow5.Weight = 0.5679012345679012D;
            //
            // xrTableCell11
            //
            xrTableCell11.Dpi = 254F;
            xrTableCell11.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "[Food]") });
            xrTableCell11.Name = "xrTableCell11";
            xrTableCell11.Padding = new PaddingInfo(16, 0, 0, 0, 254F);
            xrTableCell11.StylePriority.UsePadding = false;
            xrTableCell11.StylePriority.UseTextAlignment = false;
            xrTableCell11.Text = "xrTableCell11";
            xrTableCell11.TextAlignment = TextAlignment.BottomLeft;
            xrTableCell11.Weight = 4.8860064101363045D;
            //
            // xrTableCell9
            //
            xrTableCell9.Dpi = 254F;
            xrTableCell9.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "[Quantity]") });
            xrTableCell9.Name = "xrTableCell9";
            xrTableCell9.StylePriority.UseTextAlignment = false;
            xrTableCell9.Text = "xrTableCell9";
            xrTableCell9.TextAlignment = TextAlignment.BottomRight;
            xrTableCell9.TextFormatString = "{0:#,0.####}";
            xrTableCell9.Weight = 1.3853777902131352D;
            //
            // xrTableCell10
            //
            xrTableCell10.Dpi = 254F;
            xrTableCell10.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "[FoodPrice]") });
            xrTableCell10.Name = "xrTableCell10";
            xrTableCell10.StylePriority.UseTextAlignment = false;
            xrTableCell10.Text = "xrTableCell10";
            xrTableCell10.TextAlignment = TextAlignment.BottomRight;
            xrTableCell10.TextFormatString = "{0:0.##}";
            xrTableCell10.Weight = 1.7082018589443961D;
            //
            // xrTableCell12
            //
            xrTableCell12.Dpi = 254F;
            xrTableCell12.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "[Sum]") });
            xrTableCell12.Name = "xrTableCell12";
            xrTableCell12.StylePriority.UseTextAlignment = false;
            xrTableCell12.Text = "xrTableCell12";
            xrTableCell12.TextAlignment = TextAlignment.BottomRight;
            xrTableCell12.TextFormatString = "{0:0.##}";
            xrTableCell12.Weight = 2.161974739254262D;
            //
            // bindingSource1
            //
            bindingSource1.DataSource = typeof(Order);
            //
            // xrControlStyle3
            //
            xrControlStyle3.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            xrControlStyle3.Name = "xrControlStyle3";
            xrControlStyle3.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            //
            // GroupHeader1
            //
            GroupHeader1.Dpi = 254F;
            GroupHeader1.HeightF = 0F;
            GroupHeader1.Name = "GroupHeader1";
            GroupHeader1.SubBands.AddRange(new SubBand[] { band_Delivery, sub_Notes });
            //
            // band_Delivery
            //
            band_Delivery.Controls.AddRange(new XRControl[] { xrLine6, xrTable5 });
            band_Delivery.Dpi = 254F;
            band_Delivery.HeightF = 202.7131F;
            band_Delivery.Name = "band_Delivery";
            //
            // xrLine6
            //
            xrLine6.Dpi = 254F;
            xrLine6.LineStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            xrLine6.LocationFloat = new DevExpress.Utils.PointFloat(0F, 166.3567F);
            xrLine6.Name = "xrLine6";
            xrLine6.SizeF = new SizeF(708.5678F, 36.35635F);
            //
            // xrTable5
            //
            xrTable5.Dpi = 254F;
            xrTable5.LocationFloat = new DevExpress.Utils.PointFloat(0.8646213F, 0F);
            xrTable5.Name = "xrTable5";
            xrTable5.Padding = new PaddingInfo(15, 5, 0, 0, 254F);
            xrTable5.Rows.AddRange(new XRTableRow[] { xrTableRow11, xrTableRow12, xrTableRow13, xrTableRow14 });
            xrTable5.SizeF = new SizeF(707.7029F, 166.3567F);
            xrTable5.StylePriority.UsePadding = false;
            xrTable5.StylePriority.UseTextAlignment = false;
            xrTable5.TextAlignment = TextAlignment.MiddleLeft;
            //
            // xrTableRow11
            //
            xrTableRow11.Cells.AddRange(new XRTableCell[] { xrTableCell24, xrTableCell25 });
            xrTableRow11.Dpi = 254F;
            xrTableRow11.Name = "xrTableRow11";
            xrTableRow11.Weight = 1D;
            //
            // xrTableCell24
            //
            xrTableCell24.Dpi = 254F;
            xrTableCell24.Multiline = true;
            xrTableCell24.Name = "xrTableCell24";
            xrTableCell24.Text = "Имя";
            xrTableCell24.Weight = 0.4915474810058297D;
            //
            // xrTableCell25
            //
            xrTableCell25.Dpi = 254F;
            xrTableCell25.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "[Client].[Name]") });
            xrTableCell25.Multiline = true;
            xrTableCell25.Name = "xrTableCell25";
            xrTableCell25.Text = "xrTableCell25";
            xrTableCell25.Weight = 1.5084525189941704D;
            //
            // xrTableRow12
            //
            xrTableRow12.Cells.AddRange(new XRTableCell[] { xrTableCell26, xrTableCell27 });
            xrTableRow12.Dpi = 254F;
            xrTableRow12.Name = "xrTableRow12";
            xrTableRow12.Weight = 1D;
            //
            // xrTableCell26
            //
            xrTableCell26.Dpi = 254F;
            xrTableCell26.Multiline = true;
            xrTableCell26.Name = "xrTableCell26";
            xrTableCell26.Text = "Телефон";
            xrTableCell26.Weight = 0.4915474810058297D;
            //
            // xrTableCell27
            //
            xrTableCell27.Dpi = 254F;
            xrTableCell27.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "[Client].[Phone]") });
            xrTableCell27.Multiline = true;
            xrTableCell27.Name = "xrTableCell27";
            xrTableCell27.Text = "xrTableCell27";
            xrTableCell27.Weight = 1.5084525189941704D;
            //
            // xrTableRow13
            //
            xrTableRow13.Cells.AddRange(new XRTableCell[] { xrTableCell28, xrTableCell29 });
            xrTableRow13.Dpi = 254F;
            xrTableRow13.Name = "xrTableRow13";
            xrTableRow13.Weight = 1D;
            //
            // xrTableCell28
            //
            xrTableCell28.Dpi = 254F;
            xrTableCell28.Multiline = true;
            xrTableCell28.Name = "xrTableCell28";
            xrTableCell28.Text = "Район";
            xrTableCell28.Weight = 0.4915474810058297D;
            //
            // xrTableCell29
            //
            xrTableCell29.Dpi = 254F;
            xrTableCell29.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "[Client].[Region]") });
            xrTableCell29.Multiline = true;
            xrTableCell29.Name = "xrTableCell29";
            xrTableCell29.Text = "xrTableCell29";
            xrTableCell29.Weight = 1.5084525189941704D;
            //
            // xrTableRow14
            //
            xrTableRow14.Cells.AddRange(new XRTableCell[] { xrTableCell30, xrTableCell31 });
            xrTableRow14.Dpi = 254F;
            xrTableRow14.Name = "xrTableRow14";
            xrTableRow14.Weight = 1D;
            //
            // xrTableCell30
            //
            xrTableCell30.Dpi = 254F;
            xrTableCell30.Multiline = true;
            xrTableCell30.Name = "xrTableCell30";
            xrTableCell30.Text = "Адрес";
            xrTableCell30.Weight = 0.4915474810058297D;
            //
            // xrTableCell31
            //
            xrTableCell31.Dpi = 254F;
            xrTableCell31.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "[Client].[AddressLine]") });
            xrTableCell31.Multiline = true;
            xrTableCell31.Name = "xrTableCell31";
            xrTableCell31.Text = "xrTableCell31";
            xrTableCell31.Weight = 1.5084525189941704D;
            //
            // sub_Notes
            //
            sub_Notes.Controls.AddRange(new XRControl[] { xrLine4, xrLabel1 });
            sub_Notes.Dpi = 254F;
            sub_Notes.HeightF = 83.63599F;
            sub_Notes.Name = "sub_Notes";
            //
            // xrLine4
            //
            xrLine4.Dpi = 254F;
            xrLine4.LineStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            xrLine4.LocationFloat = new DevExpress.Utils.PointFloat(0.4321899F, 47.27963F);
            xrLine4.Name = "xrLine4";
            xrLine4.SizeF = new SizeF(708.5678F, 36.35635F);
            //
            // ReportHeader
            //
            ReportHeader.Dpi = 254F;
            ReportHeader.HeightF = 0F;
            ReportHeader.Name = "ReportHeader";
            ReportHeader.SubBands.AddRange(new SubBand[] { band_Logo, band_CafeName, SubBand3 });
            //
            // band_Logo
            //
            band_Logo.Controls.AddRange(new XRControl[] { picture_Logo });
            band_Logo.Dpi = 254F;
            band_Logo.HeightF = 300F;
            band_Logo.Name = "band_Logo";
            //
            // picture_Logo
            //
            picture_Logo.Dpi = 254F;
            picture_Logo.Image = ((Image)(resources.GetObject("picture_Logo.Image")));
            picture_Logo.ImageAlignment = ImageAlignment.MiddleCenter;
            picture_Logo.LocationFloat = new DevExpress.Utils.PointFloat(0.8646259F, 0F);
            picture_Logo.Name = "picture_Logo";
            picture_Logo.SizeF = new SizeF(707.703F, 300F);
            picture_Logo.Sizing = ImageSizeMode.ZoomImage;
            //
            // band_CafeName
            //
            band_CafeName.Controls.AddRange(new XRControl[] { Label_SalesPoint, Label_Cafe });
            band_CafeName.Dpi = 254F;
            band_CafeName.HeightF = 102.0345F;
            band_CafeName.Name = "band_CafeName";
            //
            // SubBand3
            //
            SubBand3.Controls.AddRange(new XRControl[] { xrLine5, xrLine1, xrTable1 });
            SubBand3.Dpi = 254F;
            SubBand3.HeightF = 293.837F;
            SubBand3.Name = "SubBand3";
            //
            // xrLine5
            //
            xrLine5.Dpi = 254F;
            xrLine5.LineStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            xrLine5.LocationFloat = new DevExpress.Utils.PointFloat(0.4321899F, 0F);
            xrLine5.Name = "xrLine5";
            xrLine5.SizeF = new SizeF(708.5678F, 36.35635F);
            //
            // DetailReport1
            //
            DetailReport1.Bands.AddRange(new Band[] { Detail2, GroupHeader2, GroupFooter1 });
            DetailReport1.DataMember = "Payments";
            DetailReport1.DataSource = bindingSource1;
            DetailReport1.Dpi = 254F;
            DetailReport1.Level = 1;
            DetailReport1.Name = "DetailReport1";
            //
            // Detail2
            //
            Detail2.Controls.AddRange(new XRControl[] { xrTable4 });
            Detail2.Dpi = 254F;
            Detail2.HeightF = 40.80336F;
            Detail2.Name = "Detail2";
            Detail2.SortFields.AddRange(new GroupField[] { new GroupField("SortIndex", XRColumnSortOrder.Ascending) });
            //
            // xrTable4
            //
            xrTable4.Dpi = 254F;
            xrTable4.LocationFloat = new DevExpress.Utils.PointFloat(0.4321899F, 0F);
            xrTable4.Name = "xrTable4";
            xrTable4.Rows.AddRange(new XRTableRow[] { xrTableRow20 });
            xrTable4.SizeF = new SizeF(708.5678F, 40.80336F);
            xrTable4.StyleName = "xrControlStyle3";
            //
            // xrTableRow20
            //
            xrTableRow20.Cells.AddRange(new XRTableCell[] { xrTableCell40, xrTableCell41 });
            xrTableRow20.Dpi = 254F;
            xrTableRow20.Name = "xrTableRow20";
            xrTableRow20.Weight = 1D;
            //
            // xrTableCell40
            //
            xrTableCell40.Dpi = 254F;
            xrTableCell40.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "[Method]") });
            xrTableCell40.Font = new Font("Tahoma", 10F);
            xrTableCell40.Multiline = true;
            xrTableCell40.Name = "xrTableCell40";
            xrTableCell40.Padding = new PaddingInfo(40, 0, 0, 0, 254F);
            xrTableCell40.StylePriority.UseFont = false;
            xrTableCell40.StylePriority.UsePadding = false;
            xrTableCell40.Text = "Наличными";
            xrTableCell40.Weight = 1.6928817214147143D;
            //
            // xrTableCell41
            //
            xrTableCell41.Dpi = 254F;
            xrTableCell41.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "[Amount]") });
            xrTableCell41.Font = new Font("Tahoma", 10F);
            xrTableCell41.Multiline = true;
            xrTableCell41.Name = "xrTableCell41";
            xrTableCell41.StylePriority.UseFont = false;
            xrTableCell41.StylePriority.UseTextAlignment = false;
            xrTableCell41.Text = "cell_CashAmount";
            xrTableCell41.TextAlignment = TextAlignment.MiddleLeft;
            xrTableCell41.TextFormatString = "{0:#,#.##}";
            xrTableCell41.Weight = 1.3071182785852862D;
            //
            // GroupHeader2
            //
            GroupHeader2.Controls.AddRange(new XRControl[] { table_Payments, xrLine2 });
            GroupHeader2.Dpi = 254F;
            GroupHeader2.HeightF = 149.0801F;
            GroupHeader2.Name = "GroupHeader2";
            //
            // GroupFooter1
            //
            GroupFooter1.Controls.AddRange(new XRControl[] { xrLine3 });
            GroupFooter1.Dpi = 254F;
            GroupFooter1.HeightF = 33.42003F;
            GroupFooter1.Name = "GroupFooter1";
            //
            // xrControlStyle4
            //
            xrControlStyle4.Name = "xrControlStyle4";
            xrControlStyle4.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            xrControlStyle4.TextAlignment = TextAlignment.MiddleCenter;
            //
            // xrLabel4
            //
            xrLabel4.Dpi = 254F;
            xrLabel4.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "[Number]") });
            xrLabel4.Font = new Font("Tahoma", 24F, FontStyle.Bold);
            xrLabel4.LocationFloat = new DevExpress.Utils.PointFloat(376.3822F, 174.331F);
            xrLabel4.Multiline = true;
            xrLabel4.Name = "xrLabel4";
            xrLabel4.Padding = new PaddingInfo(5, 5, 0, 0, 254F);
            xrLabel4.SizeF = new SizeF(335.6178F, 134.0555F);
            xrLabel4.StylePriority.UseFont = false;
            xrLabel4.StylePriority.UseTextAlignment = false;
            xrLabel4.Text = "000";
            xrLabel4.TextAlignment = TextAlignment.MiddleCenter;
            xrLabel4.TextFormatString = "{0:###000}";
            //
            // ChequePrint80
            //
            Bands.AddRange(new Band[] { Detail, TopMargin, BottomMargin, ReportFooter, DetailReport, GroupHeader1, ReportHeader, DetailReport1 });
            Bookmark = "Чек";
            DataSource = bindingSource1;
            DefaultPrinterSettingsUsing.UsePaperKind = true;
            DesignerOptions.ShowExportWarnings = false;
            DesignerOptions.ShowPrintingWarnings = false;
            DisplayName = "Чек";
            Dpi = 254F;
            ExportOptions.PrintPreview.DefaultFileName = "Чек";
            Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            Margins = new System.Drawing.Printing.Margins(2, 5, 0, 0);
            PageHeight = 2098;
            PageWidth = 719;
            PaperKind = System.Drawing.Printing.PaperKind.Custom;
            PaperName = "80(72.1) x 210 mm";
            ReportUnit = ReportUnit.TenthsOfAMillimeter;
            RollPaper = true;
            ShowPrintMarginsWarning = false;
            SnapGridSize = 25F;
            StyleSheet.AddRange(new XRControlStyle[] { xrControlStyle1, xrControlStyle2, xrControlStyle3, xrControlStyle4 });
            Version = "18.1";
            ((System.ComponentModel.ISupportInitialize)xrTable3).EndInit();
            ((System.ComponentModel.ISupportInitialize)xrTable1).EndInit();
            ((System.ComponentModel.ISupportInitialize)table_Payments).EndInit();
            ((System.ComponentModel.ISupportInitialize)label_Footer).EndInit();
            ((System.ComponentModel.ISupportInitialize)xrTable2).EndInit();
            ((System.ComponentModel.ISupportInitialize)bindingSource1).EndInit();
            ((System.ComponentModel.ISupportInitialize)xrTable5).EndInit();
            ((System.ComponentModel.ISupportInitialize)xrTable4).EndInit();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
        }

        #endregion
    }
}
