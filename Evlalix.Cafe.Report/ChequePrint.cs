/*
 * Builds the narrow receipt of an order. The constructor prepares the order, filters its items and
 * turns bands on or off from PrintSettings, while InitializeComponent lays out the bands with the
 * ReportControls helpers. The report header shows number, table, waiter and close time, and a
 * group header holds the delivery client and the notes. One detail report lists Items, and a
 * second is bound to Payments, with the totals in its group header. InitializeComponent must run
 * first, because the constructor then writes to the controls it creates.
 */
#region Using

using System;
using System.Drawing;
using System.Linq;
using Evlalix.Cafe.Library.Enums;
using Evlalix.Cafe.Library.Models;
using DevExpress.XtraReports.UI;
using static Evlalix.Cafe.Report.ReportControls;

#endregion

namespace Evlalix.Cafe.Report
{
    /// <summary>
    /// The narrow (58 mm) receipt, printed as a pre-bill while the order has no close date; the
    /// short form of ChequePrint80, without logo and QR code. PrinterType 1 selects it.
    /// </summary>
    public class ChequePrint : XtraReport
    {
        private DetailBand Detail;
        private ReportHeaderBand ReportHeader;
        private XRLabel Label_Cafe;
        private XRTableCell label_HeaderChequeNumber;
        private GroupHeaderBand GroupHeader1;
        private SubBand band_Delivery;
        private SubBand sub_Notes;
        private DetailReportBand DetailReport;
        private DetailBand Detail1;
        private DetailReportBand DetailReport1;
        private GroupHeaderBand GroupHeader2;
        private DetailBand Detail2;
        private ReportFooterBand ReportFooter;
        private SubBand sub_Footer;
        private XRRichText label_Footer;

        /// <summary>
        /// The order and its Items must be non-null. The order is changed in place, as by ChequePrint80.
        /// </summary>
        public ChequePrint(Order order)
        {
            InitializeComponent();

            // Пречек: дата закрытия не определена
            if (order.ClosedDate == null)
            {
                label_HeaderChequeNumber.Text = "ПРЕЧЕК №";
                // Filling ClosedDate with the current time lets the header's [ClosedDate] cell
                // show the print time on a pre-bill, and the caller's order keeps this date
                // afterwards.
                order.ClosedDate = DateTime.Now;
            }

            // Only items still ordered and not deleted are printed, and the filtered list replaces
            // Items on the caller's own order object.
            order.Items = order.Items.Where(w => w.State == OrderItemState.Ordered && !w.IsDeleted).ToList();
            DataSource = order;

            Label_Cafe.Text = PrintSettings.Cafe;

            if (!string.IsNullOrWhiteSpace(PrintSettings.ChequeFooter))
            {
                // The footer picks its format by prefix: an RTF header sets Rtf, a leading "<"
                // sets Html, and anything else becomes plain lines split on the newline, with
                // empty lines dropped.
                if (PrintSettings.ChequeFooter.StartsWith("{\\rtf"))
                    label_Footer.Rtf = PrintSettings.ChequeFooter;
                else if (PrintSettings.ChequeFooter.StartsWith("<"))
                    label_Footer.Html = PrintSettings.ChequeFooter;
                else
                    label_Footer.Lines = PrintSettings.ChequeFooter.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            }

            // A blank footer hides the whole footer sub-band, including its separator line.
            sub_Footer.Visible = !string.IsNullOrWhiteSpace(PrintSettings.ChequeFooter);
            // The delivery band shows only when the order has a client, so its [Client] cells stay
            // off a table order.
            band_Delivery.Visible = order.Client != null;
            sub_Notes.Visible = !string.IsNullOrEmpty(order.Notes);
        }

        #region Designer generated code

        /// <summary>
        /// Units are tenths of a millimetre; the page is 580 wide.
        /// </summary>
        private void InitializeComponent()
        {
            Detail = new DetailBand();
            ReportHeader = new ReportHeaderBand();
            Label_Cafe = Label(0F, "ZalneVo");
            label_HeaderChequeNumber = Cell("Чек №");
            GroupHeader1 = new GroupHeaderBand();
            band_Delivery = new SubBand();
            sub_Notes = new SubBand();
            DetailReport = new DetailReportBand();
            Detail1 = new DetailBand();
            DetailReport1 = new DetailReportBand();
            GroupHeader2 = new GroupHeaderBand();
            Detail2 = new DetailBand();
            ReportFooter = new ReportFooterBand();
            sub_Footer = new SubBand();
            label_Footer = new XRRichText();
            //
            // ReportHeader
            //
            ReportHeader.Controls.AddRange(new XRControl[] {
                Label_Cafe,
                Table(60F,
                    Row(label_HeaderChequeNumber, Cell(null, "[Number]", "{0:###000}")),
                    Row(Cell("Стол"), Cell(null, "[Table]")),
                    Row(Cell("Официант"), Cell(null, "[Waiter]")),
                    Row(Cell("Время"), Cell(null, "[ClosedDate]", "{0:dd.MM.yyyy   HH:mm}"))),
                Line(260F) });
            ReportHeader.Name = "ReportHeader";
            Label_Cafe.Font = new Font("Calibri", 12F, FontStyle.Bold);
            Label_Cafe.Name = "Label_Cafe";
            //
            // GroupHeader1: the client of a delivery and the order's notes
            //
            GroupHeader1.SubBands.AddRange(new SubBand[] { band_Delivery, sub_Notes });
            GroupHeader1.Name = "GroupHeader1";
            band_Delivery.Controls.AddRange(new XRControl[] {
                Table(0F,
                    Row(Cell("Имя"), Cell(null, "[Client].[Name]")),
                    Row(Cell("Телефон"), Cell(null, "[Client].[Phone]")),
                    Row(Cell("Адрес"), Cell(null, "[Client].[AddressLine]"))),
                Line(150F) });
            band_Delivery.Name = "band_Delivery";
            sub_Notes.Controls.AddRange(new XRControl[] { Label(0F, null, "[Notes]"), Line(50F) });
            sub_Notes.Name = "sub_Notes";
            //
            // DetailReport: the items
            //
            DetailReport.Bands.AddRange(new Band[] { Detail1 });
            DetailReport.DataMember = "Items";
            DetailReport.Level = 0;
            DetailReport.Name = "DetailReport";
            Detail1.Controls.AddRange(new XRControl[] {
                Label(0F, null, "[Food]"),
                Table(40F, Row(Cell(null, "[Quantity]", "{0:#,0.####} x"), Cell(null, "[FoodPrice]", "{0:0.##}"), Cell(null, "[Sum]", "= {0:0.##}"))) });
            Detail1.Name = "Detail1";
            //
            // DetailReport1: the totals and the payments
            //
            DetailReport1.Bands.AddRange(new Band[] { Detail2, GroupHeader2 });
            DetailReport1.DataMember = "Payments";
            DetailReport1.Level = 1;
            DetailReport1.Name = "DetailReport1";
            GroupHeader2.Controls.AddRange(new XRControl[] {
                Line(0F),
                Table(30F,
                    Row(Cell("Итого"), Cell(null, "[Total]", "{0:#,#.##}")),
                    Row(Cell("% за обcлуживание"), Cell(null, "[TableServicePercentage]", "{0:0%}")),
                    Row(Cell("К оплате"), Cell(null, "[Invoice]", "{0:#,#.##}"))) });
            GroupHeader2.Name = "GroupHeader2";
            Detail2.Controls.AddRange(new XRControl[] { Table(0F, Row(Cell(null, "[Method]"), Cell(null, "[Amount]", "{0:#,#.##}"))) });
            Detail2.Name = "Detail2";
            Detail2.SortFields.AddRange(new GroupField[] { new GroupField("SortIndex", XRColumnSortOrder.Ascending) });
            //
            // ReportFooter
            //
            ReportFooter.SubBands.AddRange(new SubBand[] { sub_Footer });
            ReportFooter.Name = "ReportFooter";
            sub_Footer.Controls.AddRange(new XRControl[] { Line(0F), label_Footer });
            sub_Footer.Name = "sub_Footer";
            label_Footer.LocationFloat = new DevExpress.Utils.PointFloat(0F, 30F);
            label_Footer.Name = "label_Footer";
            //
            // ChequePrint
            //
            Bands.AddRange(new Band[] { Detail, ReportHeader, GroupHeader1, DetailReport, DetailReport1, ReportFooter });
            Detail.Name = "Detail";
            DisplayName = "Чек";
            Font = new Font("Tahoma", 9F);
            Name = "ChequePrint";
            PageWidth = 580;
            ReportUnit = ReportUnit.TenthsOfAMillimeter;
            RollPaper = true;
        }

        #endregion
    }
}
