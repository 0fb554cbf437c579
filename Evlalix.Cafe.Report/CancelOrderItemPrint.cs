#region Using

using System.Drawing;
using Evlalix.Cafe.Library.Models;
using DevExpress.XtraReports.UI;
using static Evlalix.Cafe.Report.ReportControls;

#endregion

namespace Evlalix.Cafe.Report
{
    /// <summary>
    /// The narrow (58 mm) ticket that tells the shop an order item is cancelled: the shop, order,
    /// table, waiter and time, then the item with its quantity and notes.
    /// </summary>
    public class CancelOrderItemPrint : XtraReport
    {
        private DetailBand Detail;
        private XRLabel label_Cancel;
        private XRLabel label_Reprint;

        /// <summary>
        /// A reprinted ticket carries the "ПОВТОРНО" mark.
        /// </summary>
        public CancelOrderItemPrint(OrderItem item, bool reprint = false)
        {
            InitializeComponent();

            label_Reprint.Visible = reprint;
            DataSource = item;
        }

        #region Designer generated code

        /// <summary>
        /// Units are tenths of a millimetre; the page is 580 wide.
        /// </summary>
        private void InitializeComponent()
        {
            Detail = new DetailBand();
            label_Cancel = Label(0F, "ОТМЕНА");
            label_Reprint = Label(60F, "ПОВТОРНО");
            //
            // Detail
            //
            Detail.Controls.AddRange(new XRControl[] {
                label_Cancel, label_Reprint,
                Label(120F, null, "[Shop]"),
                Label(170F, null, "[OrderNumber]", "Заказ № {0}"),
                Label(220F, null, "[Table]", "Стол: {0}"),
                Label(270F, null, "[Waiter]", "Официант: {0}"),
                Label(320F, null, "[TimeStamp]", "{0:dd.MM.yyyy   HH:mm}"),
                Line(370F),
                Label(400F, null, "[Food]"),
                Label(445F, null, "[Quantity]", "x {0:#,0.####}"),
                Label(490F, null, "[Notes]") });
            Detail.Name = "Detail";
            label_Cancel.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            label_Cancel.Name = "label_Cancel";
            label_Reprint.Name = "label_Reprint";
            //
            // CancelOrderItemPrint
            //
            Bands.AddRange(new Band[] { Detail });
            DisplayName = "Отмена";
            Font = new Font("Tahoma", 9F);
            Name = "CancelOrderItemPrint";
            PageWidth = 580;
            ReportUnit = ReportUnit.TenthsOfAMillimeter;
            RollPaper = true;
        }

        #endregion
    }
}
