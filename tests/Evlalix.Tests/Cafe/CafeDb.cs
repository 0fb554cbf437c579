/*
 * Builds a new cafe database for each test and seeds the rows that the job tests then drive
 * through Evlalix.Cafe.Core's managers. CafeDb.New must run first. It points
 * AppSettings.ConnectionString at a file named after the calling test, runs the program's
 * initializer and signs in. The session string it returns is what every CafeSetup helper hands to
 * a manager. CafeSetup then adds a category, foods, tables and orders, and each helper asserts
 * success so that a failing step stops the test where it happened.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Evlalix.Cafe.Core;
using Evlalix.Cafe.Core.BusinessLogic;
using Evlalix.Cafe.Core.Library;
using Evlalix.Cafe.Library.Enums;
using Evlalix.Cafe.Library.Models;
using EVLALIX.Core.Library.Security;
using EVLALIX.Library.Enums;
using Xunit;
using EntityState = System.Data.EntityState;

namespace Evlalix.Tests.Cafe
{
    internal static class CafeDb
    {
        /// <summary>A new cafe database, created and seeded through CafeContext.MyInitializer as the program's start does; signs in as admin (the seed sets its password to 0000) at till 1.</summary>
        public static string New([CallerMemberName] string name = null)
        {
            // CallerMemberName fills name with the calling test's method name, so each test gets
            // its own database file from TestDb.File and no test sees another's rows.
            AppSettings.ConnectionString = "Data Source=" + TestDb.File(name);
            using (var context = new CafeContext())
            {
                new CafeContext.MyInitializer().InitializeDatabase(context);
            }
            // Till 1 is the till that Sell and the order tests open their shifts on.
            AppSettings.CashierId = 1;
            return TestDb.SignIn("admin", "0000");
        }
    }

    /// <summary>Setup for the cafe job tests: a category, foods, tables and orders through Evlalix.Cafe.Core's managers.</summary>
    internal static class CafeSetup
    {
        public static int Category(string name = "ЕДА")
        {
            using (var context = new CafeContext())
            {
                // The category goes straight through the context rather than a manager. Its Id is
                // read after SaveChanges, once the store has assigned it.
                var category = new DbFoodCategory { Name = name };
                context.FoodCategories.Add(category);
                context.SaveChanges();
                return category.Id;
            }
        }

        public static Food Food(string session, string name, FoodType type, decimal price, decimal cost, int category)
        {
            // EntityState.Added makes FoodManager.Save insert the food, in shop 1 with one piece
            // per unit. The new Id is read back from the same object after the save.
            var food = new Food { EntityState = EntityState.Added, Name = name, Type = type, Price = price, CostPrice = cost, CategoryId = category, ShopId = 1, PiecesInUnit = 1 };
            Assert.Equal(ActionResults.Success, new FoodManager(session).Save(food).Result);
            return food;
        }

        public static Table NewTable(string session, string name, int hall = 1, decimal service = 0, string waiter = "waiter00")
        {
            // The default waiter is looked up by user name among the seeded users, and Single
            // throws if the name is absent. The table is only built here, not saved, so a test can
            // change it or save it itself to check a refusal.
            using (var context = new CafeContext())
                return new Table
                {
                    EntityState = EntityState.Added, Name = name, HallId = hall, Width = 100, Height = 100, ServicePercentage = service,
                    DefaultWaiterId = context.Set<DbUser>().Single(u => u.UserName == waiter).Id
                };
        }

        public static Guid Table(string session, string name, int hall = 1, decimal service = 0, string waiter = "waiter00")
        {
            var table = NewTable(session, name, hall, service, waiter);
            Assert.Equal(ActionResults.Success, new TableManager(session).Save(table).Result);
            return table.Id;
        }

        public static int Sell(string session, Guid table, params (Food food, decimal quantity)[] lines)
        {
            var shifts = new SessionManager();
            // An order needs an open shift on till 1, so a shift is opened for admin only when
            // none is current. A second Sell in the same test reuses that shift.
            if (shifts.GetCurrentSessionId(1) == null)
                shifts.New(1, "admin");
            var order = new OrderManager(session).Create(table);
            Assert.True(order.Result == ActionResults.Success, order.Description);
            Add(session, order.Model.Id, lines);
            return order.Model.Id;
        }

        public static void Add(string session, int order, params (Food food, decimal quantity)[] lines)
        {
            // Each line goes straight to the cook with one piece per unit, using the Id that Food
            // read back after saving.
            var items = lines.Select(l => new OrderItem { FoodId = l.food.Id, FoodPiecesInUnit = 1, Quantity = l.quantity, State = OrderItemState.SendedToCook }).ToList();
            Assert.Equal(ActionResults.Success, new OrderManager(session).AddItems(order, items).Result);
        }

        public static void Pay(string session, int order, decimal cash)
        {
            var orders = new OrderManager(session);
            var model = orders.GetModelById(order);
            // The invoice must equal the cash given, so callers pass the exact sum. For example,
            // three colas at 10 are paid with 30.
            Assert.Equal(cash, model.Invoice);
            model.Cash = cash;
            Assert.Equal(ActionResults.Success, orders.Pay(model).Result);
        }
    }
}
