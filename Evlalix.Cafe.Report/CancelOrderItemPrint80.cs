#region Using

using System.Drawing;
using Evlalix.Cafe.Library.Models;
using DevExpress.XtraReports.UI;
using static Evlalix.Cafe.Report.ReportControls;

#endregion

namespace Evlalix.Cafe.Report
{
    /// <summary>
    /// The 80 mm ticket that tells the shop an order item is cancelled: the shop, a table of the
    /// order, table, waiter and time, then the item with its quantity, and its notes below.
    /// </summary>
    public class CancelOrderItemPrint80 : XtraReport
    {
        private DetailBand Detail;
        private XRLabel label_Cancel;
        private XRLabel label_Reprint;

        /// <summary>
        /// A reprinted ticket carries the "ПОВТОРНО" mark.
        /// </summary>
        public CancelOrderItemPrint80(OrderItem item, bool reprint = false)
        {
            InitializeComponent();

            label_Reprint.Visible = reprint;
            DataSource = item;
        }

        #region Designer generated code

        /// <summary>
        /// Units are tenths of a millimetre; the page is 719 wide.
        /// </summary>
        private void InitializeComponent()
        {
            Detail = new DetailBand();
            label_Cancel = Label(0F, "ОТМЕНА");
            label_Reprint = Label(70F, "ПОВТОРНО");
            //
            // Detail
            //
            Detail.Controls.AddRange(new XRControl[] {
                label_Cancel, label_Reprint,
                Table(130F,
                    Row(Cell("Цех"), Cell(null, "[Shop]")),
                    Row(Cell("Заказ №"), Cell(null, "[OrderNumber]")),
                    Row(Cell("Стол"), Cell(null, "[Table]")),
                    Row(Cell("Официант"), Cell(null, "[Waiter]")),
                    Row(Cell("Время"), Cell(null, "[TimeStamp]", "{0:dd.MM.yyyy   HH:mm}"))),
                Line(380F),
                Table(410F, Row(Cell(null, "[Food]"), Cell(null, "[Quantity]", "x {0:#,0.####}"))),
                Label(455F, null, "[Notes]") });
            Detail.Name = "Detail";
            label_Cancel.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            label_Cancel.Name = "label_Cancel";
            label_Cancel.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            label_Reprint.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            label_Reprint.Name = "label_Reprint";
            //
            // CancelOrderItemPrint80
            //
            Bands.AddRange(new Band[] { Detail });
            DisplayName = "Отмена";
            Font = new Font("Tahoma", 9F);
            Name = "CancelOrderItemPrint80";
            PageWidth = 719;
            ReportUnit = ReportUnit.TenthsOfAMillimeter;
            RollPaper = true;
        }

        #endregion
    }
}
