/*
 * Runs one day of sales through the export of closed orders. Two orders are paid and one is left
 * open, with a stock flow and a cash payment beside them. OrderExportManager then writes the
 * closed orders to a day file, exports again with removal switched on, and finally clears all
 * sales data. Each stage is checked against the files read back by ZalneVo.IE's Import and against
 * a fresh CafeContext.
 */
using System;
using System.IO;
using System.Linq;
using Evlalix.Cafe.Core;
using Evlalix.Cafe.Core.BusinessLogic;
using Evlalix.Cafe.Core.Library;
using Evlalix.Cafe.Library.Enums;
using Evlalix.Cafe.Library.Models;
using EVLALIX.Library.Enums;
using Xunit;
using ZalneVo.IE;

namespace Evlalix.Tests.Cafe
{
    /// <summary>Job 15: closed orders go out as day files (kept or removed), and the sales data is cleared.</summary>
    [Collection("Database")]
    public class OrderExportTests
    {
        [Fact]
        public void ClosedOrdersAreExportedAsDayFilesThenRemovedAndTheSalesDataCleared()
        {
            var session = CafeDb.New();
            var category = CafeSetup.Category();
            var cola = CafeSetup.Food(session, "Кола", FoodType.Product, 10, 4, category);
            var tea = CafeSetup.Food(session, "Чай", FoodType.Product, 20, 5, category);
            var first = CafeSetup.Sell(session, CafeSetup.Table(session, "1"), (cola, 3), (tea, 1));
            var orders = new OrderManager(session);
            // Cancelling the tea line leaves cola 3 × 10 = 30 as the first order's invoice, so it
            // is paid with exactly 30. The second order is tea 2 × 20 = 40.
            orders.CancelItem(orders.GetModelById(first).Items.Single(i => i.FoodId == tea.Id).Id);
            CafeSetup.Pay(session, first, 30);
            CafeSetup.Pay(session, CafeSetup.Sell(session, CafeSetup.Table(session, "2"), (tea, 2)), 40);
            var openTable = CafeSetup.Table(session, "3");
            // This order stays open, so the export must leave both it and table 3 alone.
            var open = CafeSetup.Sell(session, openTable, (cola, 1));
            new ProductFlowManager(session).SaveFlow(new[] { new ProductFlow { FoodId = cola.Id, DateTime = DateTime.Now, Income = 5, UserName = "admin" } }.ToList());
            new PaymentManager(session).SavePayment(new Payment { DateTime = DateTime.Now, Amount = -15, Notes = "такси" });

            var export = new OrderExportManager();
            Assert.Equal(DateTime.Today, export.Filter.DateFrom);
            // The filter starts from today and counts only the two closed orders, not the open
            // one.
            Assert.Equal(2, export.GetOrdersCount());
            var dir = Path.Combine(Path.GetTempPath(), "evlalix-export-" + Guid.NewGuid().ToString("N"));
            export.Export(dir);
            var day = Path.Combine(dir, "Orders");
            // The export writes a single file under Orders, named by today's date as ddMMyyyy.
            Assert.Equal(DateTime.Today.ToString("ddMMyyyy"), Path.GetFileName(Directory.GetFiles(day).Single()));
            var exported = Import.GetOrders(day).OrderBy(o => o.Id).ToList();
            // Lines are ordered by food name, so cola's ordered state comes before the cancelled
            // tea's state.
            Assert.Equal(new[] { "Заказано", "Отменен" }, exported[0].Items.OrderBy(i => i.Food).Select(i => i.State));
            Assert.Equal(new[] { 30m, 40m }, exported.Select(o => o.Cash));
            // Without RemoveItemsFromDb, the exported orders stay in the database.
            Assert.Equal(2, export.GetOrdersCount());

            export.Filter.RemoveItemsFromDb = true;
            export.Export(Path.Combine(dir, "again"));
            // With removal on, only the open order and its single cola line remain, and table 3
            // still points at that order.
            Assert.Equal(0, export.GetOrdersCount());
            using (var context = new CafeContext())
            {
                Assert.Equal(open, context.Orders.Single().Id);
                Assert.Equal(cola.Id, context.OrderItems.Single().FoodId);
                Assert.Equal(open, context.Tables.Single(t => t.Id == openTable).CurrentOrderId);
            }
            Assert.Equal(2, Import.GetOrders(Path.Combine(dir, "again", "Orders")).Count);

            export.ClearDb();
            using (var context = new CafeContext())
            {
                // ClearDb also takes away the open order, the stock flow and the payment. It sets
                // every food's rest to 0 and frees every table.
                Assert.False(context.Orders.Any() || context.OrderItems.Any() || context.ProductFlows.Any() || context.Payments.Any());
                Assert.All(context.Foods.ToList(), f => Assert.Equal(0m, f.Rest));
                Assert.All(context.Tables.ToList(), t => Assert.Null(t.CurrentOrderId));
            }
            Directory.Delete(dir, true);
        }
    }
}
