/*
 * Lays out a roll-paper kitchen ticket as a DevExpress report, with a header of order fields and a
 * detail band repeated for each entry of the request's Items. The constructor builds the layout
 * once, and SetDataSource then binds one request and toggles the reprint label.
 */
#region Using

using System.Drawing;
using Evlalix.Cafe.Library.Models;
using DevExpress.XtraReports.UI;
using static Evlalix.Cafe.Report.ReportControls;

#endregion

namespace Evlalix.Cafe.Report
{
    /// <summary>
    /// The narrow (58 mm) kitchen ticket of one print request: the shop, the order, table, waiter and
    /// time, then each item with its quantity and notes. PrinterType 1 selects it.
    /// </summary>
    public class OrderPrint : XtraReport, IOrderPrint
    {
        private DetailBand Detail;
        private ReportHeaderBand ReportHeader;
        private XRLabel label_Reprint;
        private DetailReportBand DetailReport;
        private DetailBand Detail1;

        public OrderPrint()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A reprinted request carries the "ПОВТОРНО" mark.
        /// </summary>
        public void SetDataSource(OrderRequest request, bool reprint = false)
        {
            // Visibility is set on every call, so a reused instance hides the mark again when
            // reprint is false.
            label_Reprint.Visible = reprint;
            DataSource = request;
        }

        #region Designer generated code

        /// <summary>
        /// Units are tenths of a millimetre; the page is 580 wide.
        /// </summary>
        private void InitializeComponent()
        {
            Detail = new DetailBand();
            ReportHeader = new ReportHeaderBand();
            label_Reprint = Label(60F, "ПОВТОРНО");
            DetailReport = new DetailReportBand();
            Detail1 = new DetailBand();
            //
            // ReportHeader
            //
            ReportHeader.Controls.AddRange(new XRControl[] {
                Label(0F, null, "[Shop]"), label_Reprint,
                Label(120F, null, "[OrderNumber]", "Заказ № {0:###000}"),
                Label(170F, null, "[PrintNumber]", "Запрос № {0}"),
                Label(220F, null, "[Table]", "Стол: {0}"),
                Label(270F, null, "[Waiter]", "Официант: {0}"),
                Label(320F, null, "[TimeStamp]", "{0:dd.MM.yyyy   HH:mm}"),
                Line(370F) });
            ReportHeader.Controls[0].Font = new Font("Tahoma", 12F, FontStyle.Bold);
            ReportHeader.Name = "ReportHeader";
            label_Reprint.Name = "label_Reprint";
            //
            // DetailReport
            //
            DetailReport.Bands.AddRange(new Band[] { Detail1 });
            DetailReport.DataMember = "Items";
            DetailReport.Level = 0;
            DetailReport.Name = "DetailReport";
            Detail1.Controls.AddRange(new XRControl[] {
                Label(0F, null, "[Food]"),
                Label(45F, null, "[Quantity]", "x {0:#,0.####}"),
                Label(90F, null, "[Notes]") });
            Detail1.Name = "Detail1";
            //
            // OrderPrint
            //
            Bands.AddRange(new Band[] { Detail, ReportHeader, DetailReport });
            Detail.Name = "Detail";
            DisplayName = "Заказ";
            Font = new Font("Tahoma", 9F);
            Name = "OrderPrint";
            PageWidth = 580;
            ReportUnit = ReportUnit.TenthsOfAMillimeter;
            RollPaper = true;
        }

        #endregion
    }
}
