/*
 * Declares one operation: handing an order request, optionally marked as a reprint, to an order
 * printer.
 */
using Evlalix.Cafe.Library.Models;

namespace Evlalix.Cafe.Report
{
    public interface IOrderPrint
    {
        /// <summary>
        /// Calls made through this interface use this default of false, whatever default an
        /// implementation declares.
        /// </summary>
        void SetDataSource(OrderRequest request, bool reprint = false);
    }
}
