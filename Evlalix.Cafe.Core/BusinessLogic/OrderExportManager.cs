/*
 * Reads closed orders from the database, turns them into export models, and hands them to the
 * ZalneVo export routine for a directory, optionally deleting the exported orders afterwards. The
 * constructor seeds the shared filter's date window from the data, and callers can then adjust it.
 * GetOrdersCount and Export both read that filter when their queries run. RemoveOrders works only
 * from the list GetOrders returned, so Export must read before it deletes. ClearDb stands apart:
 * it ignores the filter and wipes sales data for the whole database.
 */
using Evlalix.Cafe.Core.Library;
using Evlalix.Cafe.Library.Enums;
using Evlalix.Cafe.Library;
using Evlalix.Cafe.Library.Filter;
using ZalneVo.IE;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Evlalix.Cafe.Core.BusinessLogic
{
    /// <summary>
    /// Exports closed orders in the filter's date window to files, and can delete them or wipe
    /// sales data. The same window is used for counting and reading, so every query agrees, and
    /// deleting takes exactly the orders that were read.
    /// </summary>
    public class OrderExportManager
    {
        /// <summary>
        /// Shared by every query in the class; the LINQ lambdas read its DateFrom and DateTo when
        /// each query runs, not when the manager was built.
        /// </summary>
        private ExportFilter filter;
        public ExportFilter Filter => filter;

        public OrderExportManager()
        {
            filter = new ExportFilter();
            // Must run after the filter exists, since it writes the window bounds into it.
            SetInterval();
        }

        private void SetInterval()
        {
            try
            {
                using (var context = new CafeContext())
                {
                    // Only closed orders with a close date set define the initial window; if there
                    // are none, the filter keeps whatever dates the new ExportFilter gave it.
                    var initialOrders = context.Orders.Where(o => o.State == OrderState.Closed && o.ClosedDate.HasValue);
                    if (initialOrders.Any())
                    {
                        filter.DateFrom = initialOrders.Min(m => m.OpenedDate).Date;
                        // The window runs from midnight of the earliest opening day to one
                        // millisecond before midnight after the latest closing day. Example:
                        // earliest opened at 14:20 on day A and latest closed at 09:05 on day B
                        // gives A 00:00:00.000 up to B 23:59:59.999.
                        filter.DateTo = initialOrders.Max(m => m.ClosedDate.Value).Date
                            .AddDays(1).AddMilliseconds(-1);
                    }
                }
            }
            catch (Exception)
            {

                throw;
            }
        }
        public int GetOrdersCount()
        {
            try
            {
                // Both bounds are strict, so an order opened exactly at DateFrom or closed exactly
                // at DateTo falls outside the count, just as it does in GetOrders.
                using (var context = new CafeContext())
                {
                    // This must stay identical to the filter in GetOrders so the count matches what
                    // gets exported and deleted.
                    return context.Orders.Where(o => o.OpenedDate > filter.DateFrom
                    && o.ClosedDate.HasValue && o.ClosedDate.Value < filter.DateTo && o.State == OrderState.Closed).Count();
                }
            }
            catch (Exception)
            {

                throw;
            }
        }
        private List<ZalneVo.IE.Models.Order> GetOrders()
        {
            try
            {
                using (var context = new CafeContext())
                {
                    // The projection runs in the database. Table, Waiter and Food names become
                    // empty strings when the link is missing. Each item's state becomes a text
                    // label: Editing and Cancelled each get their own label, and every other state
                    // shares the third. The nested and outer ToList calls materialize everything
                    // before the context is disposed.
                    return context.Orders.Where(o => o.OpenedDate > filter.DateFrom
                    && o.ClosedDate.HasValue && o.ClosedDate.Value < filter.DateTo && o.State == OrderState.Closed).
                        Select(o => new ZalneVo.IE.Models.Order
                        {
                            Id = o.Id,
                            Table = o.Table != null ? o.Table.Name : "",
                            TableServicePercentage = o.TableServicePercentage,
                            Waiter = o.Waiter != null ? o.Waiter.Name : "",
                            OpenDate = o.OpenedDate,
                            ClosedDate = o.ClosedDate.Value,
                            Cash = o.Cash,
                            Cashless = o.Cashless,
                            Online = o.Online,
                            Notes = o.Notes,
                            Items = o.Items.Select(i => new ZalneVo.IE.Models.OrderItem
                            {
                                Id = i.Id,
                                OrderId = i.OrderId,
                                Food = i.Food != null ? i.Food.Name : "",
                                FoodCostPrice = i.FoodCostPrice,
                                FoodPrice = i.FoodPrice,
                                Quantity = i.Quantity,
                                TimeStamp = i.TimeStamp,
                                State = i.State == OrderItemState.Editing ? "Редактирование" : i.State == OrderItemState.Cancelled
                                ? "Отменен" : "Заказано"
                            }).ToList()

                        }).ToList();
                }
            }
            catch (Exception)
            {

                throw;
            }
        }
        /// <summary>
        /// Only the orders that were exported are removed, one by one, so an order closed inside
        /// the window while the files were being written stays. Order matters here. Items go
        /// first, then table links are cleared, then orders are deleted, so foreign keys from
        /// OrderItems and Tables never point at a removed order. State 100 stands for closed, as
        /// in the LINQ filters.
        /// </summary>
        private void RemoveOrders(List<ZalneVo.IE.Models.Order> orders)
        {
            try
            {
                using (var context = new CafeContext())
                {
                    // Each of the three statements repeats the State = 100 test, so an order that
                    // left that state after being read keeps its items, its table link and its
                    // row.
                    foreach (var order in orders)
                    {
                        context.Database.ExecuteSqlCommand(
                            "DELETE item FROM OrderItems item JOIN Orders ordr ON item.OrderId = ordr.Id " +
                            "WHERE ordr.Id = @id AND ordr.State = 100",
                            new SqlParameter("@id", order.Id));

                        context.Database.ExecuteSqlCommand(
                            "UPDATE Tables SET CurrentOrderId = NULL WHERE CurrentOrderId IN (SELECT Id FROM Orders WHERE Id = @id AND State = 100)",
                            new SqlParameter("@id", order.Id));

                        context.Database.ExecuteSqlCommand(
                            "DELETE Orders WHERE Id = @id AND State = 100",
                            new SqlParameter("@id", order.Id));
                    }
                }
            }
            catch (Exception)
            {

                throw;
            }
        }
        /// <summary>
        /// Empties sales data regardless of the filter or order state. Payments, items and product
        /// flow are truncated, every table loses its current order, every order is deleted, and
        /// every food's Rest is reset to 0. Payments and items go before orders, and table links
        /// are cleared before orders are deleted.
        /// </summary>
        public void ClearDb()
        {
            try
            {
                using (var context = new CafeContext())
                {
                    context.Database.ExecuteSqlCommand("TRUNCATE TABLE Payments");
                    context.Database.ExecuteSqlCommand("TRUNCATE TABLE OrderItems");
                    context.Database.ExecuteSqlCommand("UPDATE Tables SET CurrentOrderId = NULL");
                    context.Database.ExecuteSqlCommand("DELETE FROM Orders");
                    context.Database.ExecuteSqlCommand("TRUNCATE TABLE ProductFlow");
                    context.Database.ExecuteSqlCommand("UPDATE Foods SET Rest = 0");
                }
            }
            catch (Exception)
            {

                throw;
            }
        }
        public void Export(string directoryPath)
        {
            try
            {
                // With no matching orders, nothing is written and nothing is deleted. Deletion
                // runs only after ExportOrders returns, so an exception while writing files leaves
                // the database untouched.
                var orders = GetOrders();
                if(orders.Count > 0)
                {
                    ZalneVo.IE.Export.ExportOrders(orders, directoryPath);
                    if (filter.RemoveItemsFromDb)
                    {
                        RemoveOrders(orders);
                    }
                }

            }
            catch (Exception)
            {

                throw;
            }
        }
    }
}
