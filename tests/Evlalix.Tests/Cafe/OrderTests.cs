/*
 * Exercises the order flow end to end: opening, filling, ticket printing, cancelling, paying,
 * moving between tables, time charging and shifts. NewCafe must run first in each test. It builds
 * the database, sets the shop printers, adds the foods and tables and opens a shift on till 1,
 * storing the session and Ids in fields that the helpers read. Printer output lands as text files
 * under a printers folder in the current directory. The constructor points that directory at a new
 * temp folder, and Dispose restores and deletes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Evlalix.Cafe.Core;
using Evlalix.Cafe.Core.BusinessLogic;
using Evlalix.Cafe.Core.Library;
using Evlalix.Cafe.Library.Enums;
using Evlalix.Cafe.Library.Models;
using EVLALIX.Library.Enums;
using Xunit;

namespace Evlalix.Tests.Cafe
{
    /// <summary>
    /// Jobs 9-12 through the managers as the front end calls them, each call with a new manager:
    /// a cafe with a bar (printer "bar") and a kitchen (printer "kitchen"), tea sold from stock,
    /// pilaf made from rice by a tech card, a lunch combo of two teas, billiards charged by time.
    /// </summary>
    [Collection("Database")]
    public class OrderTests : IDisposable
    {
        /// <summary>
        /// Kept so that Dispose can return the process to it, since the current directory is
        /// process-wide.
        /// </summary>
        private readonly string _oldFolder = Environment.CurrentDirectory;
        /// <summary>
        /// The session string from CafeDb.New, set by NewCafe and passed to every manager.
        /// </summary>
        private string S;
        private Guid Tea, Rice, Pilaf, Lunch, Billiards, Table1, Table2, BilliardTable;

        public OrderTests()
        {
            // Printed reads printers/<name>.txt by a relative path. A new folder per test keeps
            // earlier tests' printouts out of the checks.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "evlalix-cafe-" + Guid.NewGuid())).FullName;
        }

        public void Dispose()
        {
            var folder = Environment.CurrentDirectory;
            Environment.CurrentDirectory = _oldFolder;
            Directory.Delete(folder, true);
            // The print flags are static settings that NewCafe switches on. They are reset so that
            // later tests in the collection start with them off.
            AppSettings.PrintChequeItemOnAdding = AppSettings.PrintChequeItemOnCancelling = false;
        }

        private void NewCafe([CallerMemberName] string name = null)
        {
            S = CafeDb.New(name);
            using (var context = new CafeContext())
            {
                // Food passes CategoryId = 1, which this first category is expected to get in the
                // new database.
                context.FoodCategories.Add(new DbFoodCategory { Name = "МЕНЮ" });
                // Foods send their tickets to their shop's printer: shop 1 prints to bar and shop
                // 2 to kitchen.
                context.Shops.Find(1).PrinterName = "bar";
                context.Shops.Find(2).PrinterName = "kitchen";
                context.SaveChanges();
            }
            // Tea sells from a stock of 10 at 100. Rice, with a stock of 5, has no price and only
            // feeds the pilaf. Billiards charges 600 per unit of time.
            Tea = Food("ЧАЙ", FoodType.Product, 1, 100, 10);
            Rice = Food("РИС", FoodType.Ingredient, 2, 0, 5);
            Pilaf = Food("ПЛОВ", FoodType.TechCard, 2, 500, 0);
            Lunch = Food("ОБЕД", FoodType.Combo, 1, 0, 0);
            Billiards = Food("БИЛЬЯРД", FoodType.ItemForTime, 1, 600, 0);
            // Each pilaf takes 0.2 of rice brutto, and each lunch is two teas at 50 each.
            new FoodManager(S).CreateTechnoCardIngredient(new TechCardIngredient { TechCardId = Pilaf, IngredientId = Rice, Brutto = 0.2m, Netto = 0.15m });
            new FoodManager(S).CreateComboItem(new ComboItem { ComboId = Lunch, ItemId = Tea, Price = 50, Quantity = 2 });
            Table1 = Table("Стол 1", null);
            Table2 = Table("Стол 2", null);
            // Only this table charges for time, through the billiards food, and by hours unless a
            // method is given.
            BilliardTable = Table("Бильярд", Billiards);
            new SessionManager().New(1, "admin");
            AppSettings.PrintChequeItemOnAdding = AppSettings.PrintChequeItemOnCancelling = true;
        }

        private Guid Food(string name, FoodType type, int shopId, decimal price, decimal rest)
        {
            var food = new Food { EntityState = EntityState.Added, Name = name, Type = type, CategoryId = 1, ShopId = shopId, Price = price, Rest = rest };
            Assert.Equal(ActionResults.Success, new FoodManager(S).Save(food).Result);
            return food.Id;
        }

        private Guid Table(string name, Guid? timeItem, TablePriceChargeMethod method = TablePriceChargeMethod.ByHours)
        {
            var user = new CafeContext().Set<EVLALIX.Core.Library.Security.DbUser>().First(u => u.UserName == "admin");
            // Admin is every table's default waiter here, which is why the cheque names admin.
            var table = new Table { EntityState = EntityState.Added, Name = name, HallId = 1, Width = 100, Height = 100, DefaultWaiterId = user.Id, PriceForTimeItemId = timeItem, PriceChargeMethod = method };
            Assert.Equal(ActionResults.Success, new TableManager(S).Save(table).Result);
            return table.Id;
        }

        private int Open(Guid table) => Ok(new OrderManager(S).Create(table)).Model.Id;

        private static T Ok<T>(T result) where T : EVLALIX.Library.SystemModels.ActionResult
        {
            Assert.True(result.Result == ActionResults.Success, result.Description);
            return result;
        }

        private void Add(int orderId, params (Guid food, decimal quantity)[] items) =>
            Ok(new OrderManager(S).AddItems(orderId, items.Select(i => new OrderItem { FoodId = i.food, Quantity = i.quantity, State = OrderItemState.SendedToCook }).ToList()));

        private Order Get(int orderId) => new OrderManager(S).GetModelById(orderId);

        private static decimal Rest(Guid food) => new CafeContext().Foods.Find(food).Rest;

        /// <summary>
        /// Tea can have two lines in one order: one at 100 on its own and one at 50 from a combo. A
        /// non-zero price picks between them, and 0 takes the first line found. The price test runs
        /// in memory after ToList.
        /// </summary>
        private static DbOrderItem Line(int orderId, Guid food, decimal price = 0) =>
            new CafeContext().OrderItems.Where(i => i.OrderId == orderId && i.FoodId == food).ToList().First(i => price == 0 || i.FoodPrice == price);

        private static string Printed(string printer) => File.ReadAllText(Path.Combine("printers", printer + ".txt"));

        /// <summary>
        /// The given cash is paid as is, so it must match the order's sum or Ok fails.
        /// </summary>
        private void Pay(int orderId, decimal cash)
        {
            var order = Get(orderId);
            order.Cash = cash;
            Ok(new OrderManager(S).Pay(order));
        }

        [Fact]
        public void OrderIsOpenedOnATableFilledSentNotedAndPaid()
        {
            NewCafe();
            var id = Open(Table1);
            // Opening an order sets it as the table's current order.
            Assert.Equal(id, new CafeContext().Tables.Find(Table1).CurrentOrderId);
            Add(id, (Tea, 2), (Pilaf, 3), (Lunch, 1));
            // Tea goes to shop 1's printer and pilaf to shop 2's.
            Assert.Contains("ЧАЙ x 2", Printed("bar"));
            Assert.Contains("ПЛОВ x 3", Printed("kitchen"));

            var order = Get(id);
            // The lunch shows up as its items, two teas at 50, rather than as a line of its own.
            Assert.Equal(new[] { "ЧАЙ 2 100", "ПЛОВ 3 500", "ЧАЙ 2 50" }.OrderBy(s => s), order.Items.Select(i => $"{i.Food} {i.Quantity:0} {i.FoodPrice:0}").OrderBy(s => s));
            order.Notes = "без лука";
            order.TableServicePercentage = 0.1m;
            Ok(new OrderManager(S).Save(order));
            order = Get(id);
            Assert.Equal("без лука", order.Notes);
            // The items come to 200 + 1500 + 100 = 1800, and the 10% service adds 180, giving
            // 1980.
            Assert.Equal(1980m, order.Invoice);
            // The order goes out as a data contract, items and all.
            using (var stream = new MemoryStream())
            {
                new DataContractSerializer(typeof(Order)).WriteObject(stream, order);
                stream.Position = 0;
                Assert.Equal(1980m, ((Order)new DataContractSerializer(typeof(Order)).ReadObject(stream)).Invoice);
            }

            Ok(new OrderManager(S).ToPay(order));
            Assert.Equal(OrderState.ToPay, Get(id).State);
            // 2000 handed over with 20 given back is stored as cash 1980, which is the order's
            // sum.
            order.Cash = 2000;
            order.ReturnMoney = 20;
            Ok(new OrderManager(S).Pay(order));
            order = Get(id);
            Assert.Equal(OrderState.Closed, order.State);
            Assert.Equal(1980m, order.Cash);
            // Paying closes the order, ties it to till 1's current shift and frees the table. The
            // closed order then takes no more items.
            Assert.Equal(new SessionManager().GetCurrentSessionId(1), order.SessionId);
            Assert.Null(new CafeContext().Tables.Find(Table1).CurrentOrderId);
            Assert.Equal(ActionResults.ObjectNotFoundDependant, new OrderManager(S).AddItems(id, new List<OrderItem>()).Result);
        }

        [Fact]
        public void StockIsTakenForItemsTechCardsAndCombosAndGivenBackOnCancel()
        {
            NewCafe();
            var id = Open(Table1);
            Add(id, (Tea, 2), (Pilaf, 3), (Lunch, 2));
            // Two teas plus two lunches of two teas each take 6 from 10. Three pilafs take 3 × 0.2
            // = 0.6 of rice.
            Assert.Equal(10m - 2 - 4, Rest(Tea));
            Assert.Equal(5m - 0.6m, Rest(Rice));
            // No line is stored for the combo itself.
            Assert.Empty(new CafeContext().OrderItems.Where(i => i.FoodId == Lunch));

            Ok(new OrderManager(S).CancelItem(Line(id, Pilaf).Id));
            Ok(new OrderManager(S).CancelItem(Line(id, Tea, 100).Id));
            // Cancelling gives the stock back: rice returns to 5, and the 100 tea line's two teas
            // bring tea up to 6.
            Assert.Equal(5m, Rest(Rice));
            Assert.Equal(6m, Rest(Tea));
            Assert.Equal(OrderItemState.Cancelled, Line(id, Pilaf).State);
            Assert.Contains("ОТМЕНА", Printed("kitchen"));
            // Only the four combo teas at 50 remain: 4 × 50 = 200.
            Assert.Equal(200m, Get(id).Total);

            // A blocked food stops the whole call.
            using (var context = new CafeContext()) { context.Foods.Find(Tea).SaleIsBlocked = true; context.SaveChanges(); }
            // The refusal comes back as the CanNotSell result rather than as an exception.
            Assert.Equal(ActionResults.CanNotSell, new OrderManager(S).AddItems(id, new List<OrderItem> { new OrderItem { FoodId = Tea, Quantity = 1, State = OrderItemState.SendedToCook } }).Result);
        }

        [Fact]
        public void KitchenTicketsAreNumberedPerShopAndDayAndReprinted()
        {
            NewCafe();
            var first = Open(Table1);
            Add(first, (Tea, 1), (Pilaf, 1));
            var second = Open(Table2);
            Add(second, (Tea, 1));
            // Tickets are numbered per shop. The first order gets ticket 1 at the bar and ticket 1
            // at the kitchen. The second order's tea is bar ticket 2, which the kitchen never
            // prints.
            Assert.Equal(1, Line(first, Tea).PrintNumber);
            Assert.Equal(1, Line(first, Pilaf).PrintNumber);
            Assert.Equal(2, Line(second, Tea).PrintNumber);
            Assert.Contains("Запрос № 2", Printed("bar"));
            Assert.DoesNotContain("Запрос № 2", Printed("kitchen"));

            // Resending a line prints it again with a repeat mark.
            Ok(new OrderManager(S).ReSendRequest(Line(first, Pilaf).Id));
            Assert.Contains("ПОВТОРНО", Printed("kitchen"));
            Ok(new OrderManager(S).CancelItem(Line(first, Pilaf).Id));
            // The kitchen file is removed, so the next checks see only what resending the
            // cancelled line prints: the cancel mark together with the repeat mark.
            File.Delete(Path.Combine("printers", "kitchen.txt"));
            Ok(new OrderManager(S).ReSendRequest(Line(first, Pilaf).Id));
            Assert.Contains("ОТМЕНА", Printed("kitchen"));
            Assert.Contains("ПОВТОРНО", Printed("kitchen"));
        }

        [Fact]
        public void GuestChequeAndPreBillArePrinted()
        {
            NewCafe();
            var id = Open(Table1);
            Add(id, (Tea, 2), (Pilaf, 1));
            new OrderManager(S).PrintOrder(id, null);
            // Before payment, the default printer gets a pre-bill. After payment, the same call
            // prints the cheque instead.
            Assert.Contains("ПРЕЧЕК №", Printed("default"));
            Pay(id, 700);
            // Removed so that the cheque is checked without the pre-bill's text.
            File.Delete(Path.Combine("printers", "default.txt"));
            new OrderManager(S).PrintOrder(id, null);
            var cheque = Printed("default");
            Assert.Contains("Чек № 001", cheque);
            Assert.Contains("Официант Системный Администратор", cheque);
            // Tea 2 × 100 = 200 plus pilaf 500 makes 700, paid in cash.
            Assert.Contains("ЧАЙ 2 100 200", cheque);
            Assert.Contains("Наличными 700", cheque);
        }

        [Fact]
        public void OneOpenOrderPerTableAndPaymentMustAddUp()
        {
            NewCafe();
            var id = Open(Table1);
            // A table whose order is not closed refuses a second order.
            Assert.Equal("Выбранном столе существует не закрытое заказ.", new OrderManager(S).Create(Table1).Description);
            Add(id, (Tea, 1));
            var order = Get(id);
            order.Cash = 60;
            order.Cashless = 30;
            // Cash 60 and cashless 30 make 90 against 100 and are refused. Adding online 10 brings
            // the total to 100.
            Assert.Equal("Сумма оплаты не равна сумме заказа.", new OrderManager(S).Pay(order).Description);
            order.Online = 10;
            Ok(new OrderManager(S).Pay(order));
            // Paying the now closed order again finds nothing to pay. The freed table then takes a
            // new order.
            Assert.Equal(ActionResults.ObjectNotFoundDependant, new OrderManager(S).Pay(order).Result);
            Open(Table1);
        }

        [Fact]
        public void WaiterClientAndTableChange()
        {
            NewCafe();
            var id = Open(Table1);
            Add(id, (Tea, 1));
            var waiter = new CafeContext().Set<EVLALIX.Core.Library.Security.DbUser>().First(u => u.UserName == "waiter00");
            Ok(new OrderManager(S).SetWaiter(id, waiter.Id));
            Assert.Equal("Официант 0", Get(id).Waiter);
            var client = new DbClient("Иван", "+7 900", "", "Лесная, 1", 5);
            using (var context = new CafeContext()) { context.Clients.Add(client); context.SaveChanges(); }
            new OrderManager(S).SetClient(id, client.Id);
            Assert.Equal("Иван", Get(id).Client.Name);

            // To a free table the order moves; to a busy one its lines move.
            new OrderManager(S).ChangeTable(id, Table2);
            Assert.Equal(Table2, Get(id).TableId);
            Assert.Null(new CafeContext().Tables.Find(Table1).CurrentOrderId);
            Assert.Equal(id, new CafeContext().Tables.Find(Table2).CurrentOrderId);
            var other = Open(Table1);
            // Table1 now has its own order, so only the lines move. The first order stays on
            // Table2 with no items.
            new OrderManager(S).ChangeTable(id, Table1);
            Assert.Equal(id, new CafeContext().Tables.Find(Table2).CurrentOrderId);
            Assert.Empty(Get(id).Items);
            Assert.Equal("ЧАЙ", Get(other).Items.Single().Food);
        }

        [Fact]
        public void TimeChargedTablesCountStartedMinutesOrHours()
        {
            NewCafe();
            var byHour = Open(BilliardTable);
            var byMinute = Open(Table("Бильярд 2", Billiards, TablePriceChargeMethod.ByMinutes));
            foreach (var id in new[] { byHour, byMinute })
            {
                // The order is backdated by 61.5 minutes, which counts as 2 started hours on the
                // hourly table and 62 started minutes on the other.
                using (var context = new CafeContext()) { var o = context.Orders.Find(id); o.OpenedDate = o.OpenedDate.AddMinutes(-61.5); context.SaveChanges(); }
                Ok(new OrderManager(S).ReCalcPriceForTime(id));
            }
            Assert.Equal(2m, Line(byHour, Billiards).Quantity);
            Assert.Equal(62m, Line(byMinute, Billiards).Quantity);
            // 2 hours × 600 = 1200.
            Assert.Equal(1200m, Get(byHour).Total);
            Ok(new OrderManager(S).SendRequest(byHour));
            // Sending the time item prints nothing, so the printers folder is never created.
            Assert.False(Directory.Exists("printers"));

            Pay(byHour, 1200);
            // The charge is still recalculated after payment: 61.5 minutes plus 5 hours is 361.5
            // minutes, which is 7 started hours.
            using (var context = new CafeContext()) { var o = context.Orders.Find(byHour); o.OpenedDate = o.OpenedDate.AddHours(-5); context.SaveChanges(); }
            Ok(new OrderManager(S).ReCalcPriceForTime(byHour));
            Assert.Equal(7m, Line(byHour, Billiards).Quantity);
        }

        [Fact]
        public void ShiftsPerTillNumberOrdersAndTotalCashInAndOut()
        {
            NewCafe();
            var shifts = new SessionManager();
            // NewCafe opened a shift on till 1 only, so till 2 has none.
            var first = shifts.GetCurrentSessionId(1).Value;
            Assert.Null(shifts.GetCurrentSessionId(2));
            var id = Open(Table1);
            Add(id, (Tea, 3));
            Pay(id, 300);
            new PaymentManager(S).SavePayment(new Payment { Type = PaymentType.Cash, Amount = 500, Notes = "размен", DateTime = DateTime.Now });
            new PaymentManager(S).SavePayment(new Payment { Type = PaymentType.Cash, Amount = -200, Notes = "инкассация", DateTime = DateTime.Now });
            // Order numbers run per shift, so after the paid order the next one is 2.
            Assert.Equal(2, Get(Open(Table2)).Number);

            var totals = shifts.Get(new SessionFilter { SessionId = first }).Single();
            Assert.Equal(1, totals.OrdersCount);
            Assert.Equal(300m, totals.OrdersCash);
            Assert.Equal(500m, totals.IncomeCash);
            Assert.Equal(-200m, totals.OutcomeCash);
            // 300 from orders + 500 in − 200 out = 600.
            Assert.Equal(600m, totals.EndCash);

            shifts.CloseCurrent(1);
            Assert.Null(shifts.GetCurrentSessionId(1));
            // With no open shift on till 1, asking for an order number throws.
            Assert.Equal("Смена не открыто.", Assert.Throws<Exception>(() => shifts.GetNextOrderNumber(1)).Message);
            Assert.Equal("Закрыта", shifts.Get(first).Status);
            var next = shifts.New(1, "admin");
            Assert.Equal(next, shifts.GetLastSessionId(1));
            // A new shift restarts numbering at 1 and begins with the previous shift's end cash,
            // 600.
            Assert.Equal(1, shifts.GetNextOrderNumber(1));
            Assert.Equal(600m, shifts.Get(new SessionFilter { CashierId = 1, DateFrom = DateTime.Today }).Single(t => t.Id == next).BeginCash);
        }

        [Fact]
        public void PaymentsWithNotesOpenAShiftAndTotal()
        {
            NewCafe();
            // The shift is closed first, so the payments below must open one themselves.
            new SessionManager().CloseCurrent(1);
            var payments = new PaymentManager(S);
            payments.SavePayment(new Payment { Type = PaymentType.Cash, Amount = 100, Notes = "размен", DateTime = DateTime.Now });
            payments.SavePayment(new Payment { Type = PaymentType.Cash, Amount = -30, Notes = "такси", DateTime = DateTime.Now });
            payments.SavePayment(new Payment { Type = PaymentType.Cash, Amount = 20, Notes = "размен", DateTime = DateTime.Now });
            var shift = new SessionManager().GetCurrentSessionId(1);
            Assert.NotNull(shift);
            // Notes come back without repeats.
            Assert.Equal(new[] { "размен", "такси" }, payments.GetNotes().OrderBy(n => n));
            var saved = new PaymentManager(S).GetModelsList(p => p.SessionId == shift.Value);
            Assert.Equal(3, saved.Count);
            Assert.All(saved, p => Assert.Equal(shift.Value, p.SessionId));
            Assert.All(saved, p => Assert.Equal("admin", p.UserName));
            // Income sums the positive amounts, 100 + 20 = 120, and outcome sums the negative
            // ones, −30. The summary here is 500 + 120 − 30 = 590.
            var totals = new PaymentTotals(500, 250, 40, saved);
            Assert.Equal(120m, totals.Income);
            Assert.Equal(-30m, totals.Outcome);
            Assert.Equal(590m, totals.Summary);
        }
    }
}
