/*
 * Records stock incomes and write-offs through ProductFlowManager and sells through CafeSetup, so
 * that sales reach both stock and reports. It then checks rests, per-product histories, period
 * totals, and the sales reports of OrderManager and SalesByWaitersReport. A flow is saved by
 * editing the rows GetRest returns and passing them back to SaveFlow. A tech card has no rest of
 * its own; selling it takes its ingredient from stock. R rounds to four decimals and keeps null,
 * so results such as 0.2 × 2 compare exactly.
 */
using System;
using System.Linq;
using Evlalix.Cafe.Core;
using Evlalix.Cafe.Core.BusinessLogic;
using Evlalix.Cafe.Core.Library;
using Evlalix.Cafe.Core.Reports;
using Evlalix.Cafe.Library.Enums;
using Evlalix.Cafe.Library.Models;
using EVLALIX.Core.Library.Security;
using EVLALIX.Library.Enums;
using Xunit;
using EntityState = System.Data.EntityState;

namespace Evlalix.Tests.Cafe
{
    /// <summary>Jobs 13 (stock) and 14 (reports) on orders taken through OrderManager.</summary>
    [Collection("Database")]
    public class StockReportTests
    {
        private static decimal? R(decimal? value) => value.HasValue ? Math.Round(value.Value, 4) : (decimal?)null;

        [Fact]
        public void StockComesInGoesOutAndIsSoldAndFlowsAreListedPerProductAndPeriod()
        {
            var session = CafeDb.New();
            var category = CafeSetup.Category();
            var cola = CafeSetup.Food(session, "Кола", FoodType.Product, 10, 4, category);
            var flour = CafeSetup.Food(session, "Мука", FoodType.Ingredient, 0, 1, category);
            var bun = CafeSetup.Food(session, "Булка", FoodType.TechCard, 40, 0, category);
            // Each bun uses 0.2 flour, so the two buns sold below take 0.4.
            new FoodManager(session).CreateTechnoCardIngredient(new TechCardIngredient { TechCardId = bun.Id, IngredientId = flour.Id, Brutto = 0.2m, Netto = 0.2m });
            var flows = new ProductFlowManager(session);

            var rest = flows.GetRest();
            // The tech card is not listed; only the product and the ingredient have a rest.
            Assert.Equal(new[] { "Кола", "Мука" }, rest.Select(r => r.Food).OrderBy(n => n));
            rest.Single(r => r.FoodId == cola.Id).Income = 10;
            rest.Single(r => r.FoodId == flour.Id).Income = 5;
            flows.SaveFlow(rest);
            // A second save holds only the cola row, so cola gets two flow records: the income and
            // this write-off.
            var writeOff = flows.GetRest().Where(r => r.FoodId == cola.Id).ToList();
            writeOff[0].WriteOff = 1;
            flows.SaveFlow(writeOff);
            Assert.Equal(2, new ProductFlowManager(session).GetModelsList(f => f.FoodId == cola.Id).Count);
            CafeSetup.Sell(session, CafeSetup.Table(session, "1"), (cola, 3), (bun, 2));

            var rests = new ProductFlowManager(session).GetRest();
            // Cola: 10 in, 1 written off and 3 sold leaves 6. Flour: 5 − 2 × 0.2 = 4.6.
            Assert.Equal(6m, rests.Single(r => r.FoodId == cola.Id).Rest);
            Assert.Equal(4.6m, R(rests.Single(r => r.FoodId == flour.Id).Rest));

            var today = DateTime.Today;
            var colaFlow = flows.GetByProduct(cola.Id, today, today.AddDays(1));
            // The opening rest is 0, then 10 after the income, 9 after the write-off, 6 after the
            // sale, and a closing row of 6.
            Assert.Equal(new decimal?[] { 0, 10, 9, 6, 6 }, colaFlow.Select(f => f.Rest));
            Assert.Equal("Остаток на конец", colaFlow.Last().Notes);
            var flourFlow = flows.GetByProduct(flour.Id, today, today.AddDays(1));
            Assert.Equal(4.6m, R(flourFlow.Last().Rest));
            // Index 2 is the sale row, after the opening and income rows; its note names the tech
            // card and its count.
            Assert.StartsWith("Булка x 2", flourFlow[2].Notes);
            // The next day opens with the rest the previous day closed with.
            Assert.Equal(6m, flows.GetByProduct(cola.Id, today.AddDays(1), today.AddDays(2)).First().Rest);

            var period = flows.Get(today, today.AddDays(1));
            Assert.Equal(new[] { "Булка", "Кола", "Мука" }, period.Select(p => p.Food));
            // The tech card row has only a sale; its stock columns stay null.
            Assert.Equal(new decimal?[] { 2, null, null, null }, new[] { period[0].Sale, period[0].Income, period[0].WriteOff, period[0].Rest });
            Assert.Equal(new decimal?[] { 3, 10, 1, 6 }, new[] { period[1].Sale, period[1].Income, period[1].WriteOff, period[1].Rest });
            // For flour the write-off is 0 rather than null.
            Assert.Equal(new decimal?[] { 0.4m, 5, 0, 4.6m }, new[] { period[2].Sale, period[2].Income, period[2].WriteOff, period[2].Rest }.Select(R));
            var later = flows.Get(today.AddDays(1), today.AddDays(2));
            // The next day is still null for the tech card, and the closing rests carry over.
            Assert.Equal(new decimal?[] { null, 6, 4.6m }, later.Select(p => R(p.Rest)));
        }

        [Fact]
        public void AWriteOffBesideAnIncomeLowersStockAndEachFlowShowsWhoRecordedIt()
        {
            var session = CafeDb.New();
            var cola = CafeSetup.Food(session, "Кола", FoodType.Product, 10, 4, CafeSetup.Category());
            // Flows are saved under the manager's sign-in, so the history rows carry that user's
            // name.
            var flows = new ProductFlowManager(TestDb.SignIn("manager", "0000"));
            // Two saves: +10 and −2, then −5, leaving 10 − 2 − 5 = 3.
            foreach (var (income, writeOff) in new[] { (10m, 2m), (0m, 5m) })
            {
                var rest = flows.GetRest();
                rest[0].Income = income;
                rest[0].WriteOff = writeOff;
                flows.SaveFlow(rest);
            }

            var today = DateTime.Today;
            Assert.Equal(3m, new ProductFlowManager(session).Get(today, today.AddDays(1)).Single().Rest);
            Assert.Equal(3m, new ProductFlowManager(session).GetRest().Single().Rest);
            var history = new ProductFlowManager(session).GetByProduct(cola.Id, today, today.AddDays(1));
            // After skipping the opening row, the two saves each show the manager's display name.
            Assert.Equal(new[] { "Менеджер", "Менеджер" }, history.Skip(1).Take(2).Select(f => f.UserName));
            Assert.Equal(3m, history.Last().Rest);
        }

        [Fact]
        public void ReportsSumOrderItemsByCategoryGoodAndWaiterWithoutCancelledItems()
        {
            var session = CafeDb.New();
            var food = CafeSetup.Category("ЕДА");
            var drinks = CafeSetup.Category("НАПИТКИ");
            var cola = CafeSetup.Food(session, "Кола", FoodType.Product, 10, 4, food);
            var bread = CafeSetup.Food(session, "Хлеб", FoodType.Product, 15, 5, food);
            var tea = CafeSetup.Food(session, "Чай", FoodType.Product, 20, 5, drinks);
            // Order 1 has three cola at 10 and one tea, on table 1.
            var first = CafeSetup.Sell(session, CafeSetup.Table(session, "1", 1, 0.1m), (cola, 3), (tea, 1));
            var orders = new OrderManager(session);
            // The tea is cancelled, and then one cola is returned as a −1 line, so the order bills
            // 2 cola = 20. The 22 paid is 20 plus the 2 of service checked in the waiters' report,
            // which is 10% and matches the 0.1 given with table 1.
            Assert.Equal(ActionResults.Success, orders.CancelItem(orders.GetModelById(first).Items.Single(i => i.FoodId == tea.Id).Id).Result);
            CafeSetup.Add(session, first, (cola, -1));
            CafeSetup.Pay(session, first, 22);
            CafeSetup.Pay(session, CafeSetup.Sell(session, CafeSetup.Table(session, "2", 1, 0, "manager"), (bread, 2)), 30);

            var from = DateTime.Today;
            // Set a minute ahead so the orders just made fall inside the range.
            var to = DateTime.Now.AddMinutes(1);
            orders = new OrderManager(session);
            var items = orders.GetItems(from, to, false);
            // Four lines: cola 3, tea, cola −1 and bread 2, with cancelled ones included.
            Assert.Equal(4, items.Count);
            Assert.Equal(OrderItemState.Cancelled, items.Single(i => i.Food == "Чай").State);
            // With true, only the return line is listed, and it is kept as Cancelled with quantity
            // −1.
            var returned = orders.GetItems(from, to, true).Single();
            Assert.Equal(-1m, returned.Quantity);
            Assert.Equal(OrderItemState.Cancelled, returned.State);
            Assert.Equal("Официант 0", returned.Waiter);
            Assert.Empty(orders.GetItems(to, to.AddDays(1), false));

            var sales = orders.GetSalesOfGoods(from, to);
            Assert.Equal(new[] { "Кола", "Хлеб" }, sales.Select(s => s.Food));
            // Cola is 3 − 1 = 2 for 20 and bread is 2 for 30; the cancelled tea is left out.
            Assert.Equal(new decimal?[] { 2, 20, 2, 30 }, sales.SelectMany(s => new[] { s.Quantity, s.Amount }));

            var categories = orders.GetReportByFoodCategory(from, to);
            var foodRow = categories.Single(c => c.Name == "ЕДА");
            // 4 units and 50 in revenue. The profit 32 = 50 − (2 × 4 + 2 × 5) uses the second
            // numbers given when the foods were made.
            Assert.Equal(new decimal[] { 4, 50, 32 }, new[] { foodRow.QuantityOfSoldUnits, foodRow.Revenue, foodRow.Profit });
            Assert.Equal(0m, categories.Single(c => c.Name == "НАПИТКИ").Revenue);

            var waiters = SalesByWaitersReport.GetReport(new SalesByWaitersReport.Filter { DateFrom = from, DateTo = to }).OrderBy(w => w.Waiter).ToList();
            Assert.Equal(new[] { "Официант 0", "Системный Администратор" }, waiters.Select(w => w.Waiter));
            // Waiter 0 has one of the two orders: amount 22, service 2, average 22 and a 0.5 share
            // of the order count.
            Assert.Equal(new[] { 22m, 2m, 22m, 0.5m }, new[] { waiters[0].OrdersAmount, waiters[0].ServicePercentageAmount, waiters[0].OrdersAvgAmount, waiters[0].OrdersCountPercentage }.Select(v => Math.Round(v, 4)));
            // 30 of the total 52 is 0.5769 of the amount, and this order's table had no service
            // rate.
            Assert.Equal(new[] { 30m, 0m, 0.5769m }, new[] { waiters[1].OrdersAmount, waiters[1].ServicePercentageAmount, waiters[1].OrdersAmountPercentage }.Select(v => Math.Round(v, 4)));
            // With only DateFrom set, to a time after the orders, the report is empty.
            Assert.Empty(SalesByWaitersReport.GetReport(new SalesByWaitersReport.Filter { DateFrom = to }));
        }
    }
}
