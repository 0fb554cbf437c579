using System;
using System.Collections.Generic;
using System.Linq;
using Evlalix.Cafe.Core;
using Evlalix.Cafe.Core.BusinessLogic;
using Evlalix.Cafe.Core.Library;
using Evlalix.Cafe.Library.Enums;
using Evlalix.Cafe.Library.Models;
using Evlalix.Cafe.Report;
using EVLALIX.Core.SystemCore;

namespace Evlalix.Cafe
{
    /// <summary>
    /// The start: Evlalix.Cafe.exe ["Data Source=cafe.db"] [PIN | user password].
    /// Takes one order from a table to a printed, paid cheque and prints the shift's totals.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            var rest = args.ToList();
            // A connection string is written to zalnevo.cs; without one the file is read.
            if (rest.Count > 0 && rest[0].Contains("="))
            {
                AppSettings.ConnectionString = rest[0];
                rest.RemoveAt(0);
                AppSettings.SaveConnectionString();
            }
            else
            {
                AppSettings.LoadConnectionString();
            }
            using (var context = new CafeContext())
            {
                // Creates and seeds a missing database (the demo menu from a Menu folder here).
                new CafeContext.MyInitializer().InitializeDatabase(context);
            }
            using (var context = new ZalneVo.Ofd.Data.DatabaseContext(AppSettings.ConnectionString))
            {
                // The fiscal module's OFD table.
                new ZalneVo.Ofd.Data.DatabaseContext.MyInitializer().InitializeDatabase(context);
            }
            SystemManager.ThrowIfTimeNotSynced();
            AppSettings.LoadAppSettings();
            // The cheque takes its footer, logo and QR code from the loaded settings.
            PrintSettings.ChequeFooter = AppSettings.ChequeFooter;
            PrintSettings.Logo = AppSettings.ClientLogo;
            PrintSettings.PrintQrCode = AppSettings.PrintQrCode;
            PrintSettings.QrCodeText = AppSettings.QrCodeText;

            var session = Guid.NewGuid().ToString();
            var user = rest.Count == 1 ? StateManager.AuthenticationWithPIN(rest[0], session)
                : StateManager.Authentication(rest.Count > 1 ? rest[0] : "admin", rest.Count > 1 ? rest[1] : "0000", session);
            Console.WriteLine("Пользователь: " + user.Name);

            // A new workstation takes the first till and prints kitchen tickets.
            if (AppSettings.CashierId.GetValueOrDefault() <= 0)
            {
                AppSettings.CashierId = new CashierManager().GetCashiers().First().Id;
                AppSettings.PrintChequeItemOnAdding = true;
                AppSettings.SaveAppSettings();
            }
            var till = AppSettings.CashierId.Value;
            var shifts = new SessionManager();
            var shiftId = shifts.GetCurrentSessionId(till) ?? shifts.New(till, user.UserName);

            Guid tableId;
            using (var context = new CafeContext())
            {
                tableId = context.Tables.Where(t => !t.IsDeleted).Select(t => t.Id).FirstOrDefault();
                if (!context.Foods.Any(f => !f.IsDeleted))
                {
                    // No Menu folder: one category for two foods (the menu has no category manager).
                    context.FoodCategories.Add(new DbFoodCategory { Name = "МЕНЮ" });
                    context.SaveChanges();
                    var foods = new FoodManager(session);
                    var categoryId = context.FoodCategories.First().Id;
                    foods.Save(new Food { EntityState = System.Data.EntityState.Added, Name = "ЧАЙ", CategoryId = categoryId, ShopId = 1, Price = 300 });
                    foods.Save(new Food { EntityState = System.Data.EntityState.Added, Name = "ПЛОВ", CategoryId = categoryId, ShopId = 2, Price = 1200 });
                }
            }
            if (tableId == Guid.Empty)
            {
                var table = new Table { EntityState = System.Data.EntityState.Added, Name = "Стол 1", Width = 100, Height = 100, HallId = TableHallManager.Get().First().Id, DefaultWaiterId = user.Id, ServiceType = ServiceType.SelfService };
                Check(new TableManager(session).Save(table));
                tableId = table.Id;
            }

            // Each step takes a new manager, as the front end's screens do: a context that
            // created the order holds it without its lazy-loaded waiter and items.
            var created = new OrderManager(session).Create(tableId);
            Check(created);
            var orderId = created.Model.Id;
            var items = new FoodManager(session).GetModelsList().Take(2)
                .Select(f => new OrderItem { FoodId = f.Id, FoodPiecesInUnit = f.PiecesInUnit, Quantity = 1, State = OrderItemState.SendedToCook }).ToList();
            // AddItems books the items and sends the kitchen tickets per shop.
            Check(new OrderManager(session).AddItems(orderId, items));
            var order = new OrderManager(session).GetModelById(orderId);
            Check(new OrderManager(session).ToPay(order));
            order.Cash = order.Invoice;
            Check(new OrderManager(session).Pay(order));
            new OrderManager(session).PrintOrder(orderId, null);
            Console.WriteLine("Заказ №{0} оплачен: {1:n2}", order.Number, order.Cash);

            var totals = shifts.Get(new SessionFilter { SessionId = shiftId }).Single();
            Console.WriteLine("Смена {0:0000} ({1}): заказов {2}, сумма {3:n2}, наличными {4:n2}, в кассе {5:n2}",
                totals.Id, totals.Status, totals.OrdersCount, totals.OrdersAmount, totals.OrdersCash, totals.EndCash);
            StateManager.ClientLeave(session);
            return 0;
        }

        static void Check(EVLALIX.Library.SystemModels.ActionResult result)
        {
            if (result.Result != EVLALIX.Library.Enums.ActionResults.Success)
            {
                throw new Exception(result.Description);
            }
        }
    }
}
