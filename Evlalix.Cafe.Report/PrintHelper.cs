/*
 * Prints an order ticket: builds a DevExpress report, fills it from an OrderRequest and sends it
 * to a named or default printer. A report layout file beside the executable takes precedence over
 * the built-in layouts chosen by printer type, and a static field keeps the latest report so the
 * next build disposes it.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using Evlalix.Cafe.Library.Models;
using DevExpress.XtraReports.UI;

namespace Evlalix.Cafe.Report
{
    public class PrintHelper
    {
        #region .ctor

        private static XtraReport _orderItemReport;
        #endregion

        #region methods

        public static void ReloadOrderItemReport()
        {
            _orderItemReport = null;
        }

        private static XtraReport GetOrderItemReport(int printerType)
        {
            // The report of the previous call is done with.
            _orderItemReport?.Dispose();
            var reportPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OrderPrint.repx");
            if (File.Exists(reportPath))
            {
                _orderItemReport = XtraReport.FromFile(reportPath, true);
                return _orderItemReport;
            }
            // A printerType of 1 selects OrderPrint; any other value, such as 0 or 2, selects
            // OrderPrint80.
            if (printerType == 1)
                _orderItemReport = new OrderPrint();
            else
                _orderItemReport = new OrderPrint80();

            return _orderItemReport;
        }

        public static void PrintOrderItem(int printerType, OrderRequest request, string printerName, bool reprint = false)
        {
            var report = GetOrderItemReport(printerType);
            ((IOrderPrint)report).SetDataSource(request, reprint);

            // A null, empty or whitespace name sends the job to the default printer.
            if (string.IsNullOrWhiteSpace(printerName))
            {
                report.Print();
            }
            else
                report.Print(printerName);
        }
        #endregion
    }
}
