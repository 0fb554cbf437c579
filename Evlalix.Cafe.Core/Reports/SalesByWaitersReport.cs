/*
 * Builds per-waiter sales figures for closed, non-deleted orders within an optional date range.
 * The query groups orders by waiter name and sums their counts and revenue in the database. Shares
 * and averages are then computed in memory over the rows it returns. Revenue counts only items
 * that are ordered and not deleted, and it includes the table's service charge. Any exception is
 * logged and rethrown.
 */
using Evlalix.Cafe.Core.Library;
using Evlalix.Cafe.Library.Enums;
using EVLALIX.Core.SystemCore;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Collections.Generic;

namespace Evlalix.Cafe.Core.Reports
{
    public class SalesByWaitersReport
    {
        public class Filter
        {
            /// <summary>
            /// DateFrom is exclusive and DateTo is inclusive; a null bound leaves that side of the
            /// range open.
            /// </summary>
            public DateTime? DateFrom { get; set; }
            public DateTime? DateTo { get; set; }
        }
        public class Model
        {
            [DisplayName("Официант")]
            public string Waiter { get; set; }
            [DisplayName("Количество заказов")]
            [DisplayFormat(DataFormatString = "{0:#,#}")]
            public int OrdersCount { get; set; }
            [DisplayName("Количество заказов, %")]
            [DisplayFormat(DataFormatString = "{0:p}")]
            public decimal OrdersCountPercentage { get; set; }
            [DisplayName("Выручка")]
            [DisplayFormat(DataFormatString = "{0:#,#.##}")]
            public decimal OrdersAmount { get; set; }
            [DisplayName("Выручка, %")]
            [DisplayFormat(DataFormatString = "{0:p}")]
            public decimal OrdersAmountPercentage { get; set; }
            [DisplayName("Средний чек за заказ")]
            [DisplayFormat(DataFormatString = "{0:#,#.##}")]
            public decimal OrdersAvgAmount { get; set; }

            [DisplayName("За обслуживание")]
            [DisplayFormat(DataFormatString = "{0:#,#.##}")]
            public decimal ServicePercentageAmount { get; set; }
        }

        public static List<Model> GetReport(Filter filter)
        {
            try
            {
                using (var cafe = new CafeContext())
                {
                    // Orders without at least one live ordered item are dropped, so they add
                    // nothing to any waiter's order count.
                    var grp = cafe.Orders.Where(order => order.State == OrderState.Closed &&
                    !order.IsDeleted &&
                    order.Items.Any(w => w.State == OrderItemState.Ordered && w.IsDeleted == false) &&
                    (!filter.DateFrom.HasValue || order.ClosedDate > filter.DateFrom) && (!filter.DateTo.HasValue || order.ClosedDate <= filter.DateTo)
                    ).GroupBy(order => order.Waiter.Name);

                    var report = grp.Select(
                        w_orders => new Model
                        {
                            Waiter = w_orders.Key,
                            OrdersCount = w_orders.Count(),
                            OrdersAmount = w_orders.Sum(i => i.Items.Where(w => w.State == OrderItemState.Ordered && w.IsDeleted == false).Sum(s => s.FoodPrice * s.Quantity) * (1 + i.TableServicePercentage)),
                            ServicePercentageAmount = w_orders.Sum(i => i.Items.Where(w => w.State == OrderItemState.Ordered && w.IsDeleted == false).Sum(s => s.FoodPrice * s.Quantity) * i.TableServicePercentage)
                        })
                        .ToList();

                    // Grand totals across all waiters; they are the denominators for the
                    // percentage columns.
                    var ordersCount = report.Sum(s => s.OrdersCount);
                    var ordersAmount = report.Sum(s => s.OrdersAmount);

                    foreach (var item in report)
                    {
                        // Every group holds at least one order, so OrdersCount is never zero here.
                        item.OrdersAvgAmount = item.OrdersAmount / item.OrdersCount;
                        // If every order in the range sums to zero, every share is zero.
                        item.OrdersAmountPercentage = ordersAmount == 0 ? 0 : item.OrdersAmount / ordersAmount;
                        // For example, 3 of 12 orders gives 0.25, which the {0:p} format shows as
                        // 25%. Because the loop only runs when there is at least one row,
                        // ordersCount is nonzero.
                        item.OrdersCountPercentage = item.OrdersCount * 1.0M / ordersCount;
                    }

                    return report;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(ex, "");
                throw;
            }
        }
    }
}
