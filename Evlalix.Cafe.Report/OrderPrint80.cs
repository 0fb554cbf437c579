/*
 * Builds the 80 mm kitchen ticket for an OrderRequest. The constructor only lays out the bands,
 * and SetDataSource must be called afterwards to bind a request and show or hide the reprint mark.
 * The header binds the order number, request number, table, waiter and time, and a detail report
 * repeats a row for each entry of Items.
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
    /// The 80 mm kitchen ticket of one print request: the shop, a table of the order, request,
    /// table, waiter and time, then a line per item with its quantity, and its notes below.
    /// </summary>
    public class OrderPrint80 : XtraReport, IOrderPrint
    {
        private DetailBand Detail;
        private ReportHeaderBand ReportHeader;
        private XRLabel label_Shop;
        private XRLabel label_Reprint;
        private DetailReportBand DetailReport;
        private DetailBand Detail1;

        public OrderPrint80()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A reprinted request carries the "ПОВТОРНО" mark.
        /// </summary>
        public void SetDataSource(OrderRequest request, bool reprint = false)
        {
            // Visibility is set on every call, so a reused instance clears the mark when reprint
            // is false.
            label_Reprint.Visible = reprint;
            DataSource = request;
        }

        #region Designer generated code

        /// <summary>
        /// Units are tenths of a millimetre; the page is 719 wide.
        /// </summary>
        private void InitializeComponent()
        {
            Detail = new DetailBand();
            ReportHeader = new ReportHeaderBand();
            label_Shop = Label(0F, null, "[Shop]");
            label_Reprint = Label(70F, "ПОВТОРНО");
            DetailReport = new DetailReportBand();
            Detail1 = new DetailBand();
            //
            // ReportHeader
            //
            ReportHeader.Controls.AddRange(new XRControl[] {
                label_Shop, label_Reprint,
                Table(130F,
                    Row(Cell("Заказ №"), Cell(null, "[OrderNumber]", "{0:###000}")),
                    Row(Cell("Запрос №"), Cell(null, "[PrintNumber]")),
                    Row(Cell("Стол"), Cell(null, "[Table]")),
                    Row(Cell("Официант"), Cell(null, "[Waiter]")),
                    Row(Cell("Время"), Cell(null, "[TimeStamp]", "{0:dd.MM.yyyy   HH:mm}"))),
                Line(380F) });
            ReportHeader.Name = "ReportHeader";
            label_Shop.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            label_Shop.Name = "label_Shop";
            label_Shop.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            label_Reprint.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            label_Reprint.Name = "label_Reprint";
            //
            // DetailReport
            //
            DetailReport.Bands.AddRange(new Band[] { Detail1 });
            DetailReport.DataMember = "Items";
            DetailReport.Level = 0;
            DetailReport.Name = "DetailReport";
            Detail1.Controls.AddRange(new XRControl[] {
                Table(0F, Row(Cell(null, "[Food]"), Cell(null, "[Quantity]", "x {0:#,0.####}"))),
                Label(45F, null, "[Notes]") });
            Detail1.Name = "Detail1";
            //
            // OrderPrint80
            //
            Bands.AddRange(new Band[] { Detail, ReportHeader, DetailReport });
            Detail.Name = "Detail";
            DisplayName = "Заказ";
            Font = new Font("Tahoma", 9F);
            Name = "OrderPrint80";
            PageWidth = 719;
            ReportUnit = ReportUnit.TenthsOfAMillimeter;
            RollPaper = true;
        }

        #endregion
    }
}
