/*
 * Checks cafe permissions, the menu and the floor through the managers, each test on a new
 * database from CafeDb.New. Permissions go through SecurityManager's static calls against a seeded
 * role. The menu tests build foods with CafeSetup and then watch FoodManager derive tech card cost
 * and combo price and cost from their lines. The floor tests save shops, halls and tables and read
 * them back. Name clashes are traced for shops, foods and tables, where only items not deleted
 * count.
 */
using System;
using System.Linq;
using Evlalix.Cafe.Core;
using Evlalix.Cafe.Core.BusinessLogic;
using Evlalix.Cafe.Core.Library;
using Evlalix.Cafe.Library.Models;
using EVLALIX.Core.Library.Security;
using EVLALIX.Library.Enums;
using Xunit;
using EntityState = System.Data.EntityState;

namespace Evlalix.Tests.Cafe
{
    /// <summary>Jobs 5 (cafe permissions), 7 (menu) and 8 (floor) through Evlalix.Cafe.Core's managers.</summary>
    [Collection("Database")]
    public class MenuFloorTests
    {
        [Fact]
        public void CafePermissionIsGrantedAndTakenFromARole()
        {
            CafeDb.New();
            Guid waiterRole;
            using (var context = new CafeContext())
                waiterRole = context.Set<DbRole>().Single(r => r.Name == "Официант").Id;

            // The seeded waiter role starts without OrderPay. Granting it and then taking it back
            // must flip only that permission and leave OrderDiscount unset.
            Assert.False(SecurityManager.GetRolePermissionAccess(RolePermissions.OrderPay, waiterRole));
            SecurityManager.SetPermissionToRole(RolePermissions.OrderPay, waiterRole, true);
            Assert.True(SecurityManager.GetRolePermissionAccess(RolePermissions.OrderPay, waiterRole));
            Assert.False(SecurityManager.GetRolePermissionAccess(RolePermissions.OrderDiscount, waiterRole));
            SecurityManager.SetPermissionToRole(RolePermissions.OrderPay, waiterRole, false);
            Assert.False(SecurityManager.GetRolePermissionAccess(RolePermissions.OrderPay, waiterRole));

            // Granting stores a protected object keyed by the permission's name, carrying its
            // display name.
            using (var context = new CafeContext())
                Assert.Equal("Заказ: Оплата", context.Set<DbProtectedObject>().Single(p => p.Id == "OrderPay").Name);
            // A missing role: nothing is stored.
            SecurityManager.SetPermissionToRole(RolePermissions.ReportAccess, Guid.NewGuid(), true);
            // Only ReportAccess is looked up, because no earlier step in this test grants it.
            using (var context = new CafeContext())
                Assert.False(context.Set<DbProtectedObject>().Any(p => p.Id == "ReportAccess"));
        }

        [Fact]
        public void MenuHoldsFoodsTechCardsWithIngredientsAndCombosWithTheirItems()
        {
            var session = CafeDb.New();
            var category = CafeSetup.Category();
            // Ingredients carry a cost but no price. The tech card and the combo start at zero
            // cost, so their values below can only come from their lines.
            var flour = CafeSetup.Food(session, "Мука", FoodType.Ingredient, 0, 0.2m, category);
            var egg = CafeSetup.Food(session, "Яйцо", FoodType.Ingredient, 0, 1.5m, category);
            var bun = CafeSetup.Food(session, "Булка", FoodType.TechCard, 40, 0, category);
            var tea = CafeSetup.Food(session, "Чай", FoodType.Product, 20, 10, category);
            var lunch = CafeSetup.Food(session, "Обед", FoodType.Combo, 0, 0, category);
            var foods = new FoodManager(session);

            foods.CreateTechnoCardIngredient(new TechCardIngredient { TechCardId = bun.Id, IngredientId = flour.Id, Brutto = 50, Netto = 45 });
            foods.CreateTechnoCardIngredient(new TechCardIngredient { TechCardId = bun.Id, IngredientId = egg.Id, Brutto = 4, Netto = 4 });
            var ingredients = foods.GetTechCardIngredients(bun.Id);
            Assert.Equal(new[] { "Мука", "Яйцо" }, ingredients.Select(i => i.Ingredient).OrderBy(n => n));
            // Tech card cost is the sum of brutto times ingredient cost. Flour 50 × 0.2 = 10 plus
            // egg 4 × 1.5 = 6 gives 16.
            Assert.Equal(16m, foods.GetModelById(bun.Id).CostPrice);

            var eggLine = ingredients.Single(i => i.IngredientId == egg.Id);
            eggLine.Brutto = 2;
            foods.UpdateTechnoCardIngredient(eggLine);
            // With egg brutto 2, the egg line is 2 × 1.5 = 3, so the total is 10 + 3 = 13.
            // Deleting the flour line then leaves 3.
            Assert.Equal(13m, foods.GetModelById(bun.Id).CostPrice);
            foods.DeleteTechnoCardIngredient(ingredients.Single(i => i.IngredientId == flour.Id));
            Assert.Equal(3m, foods.GetModelById(bun.Id).CostPrice);

            // Only the tech card and the product are offered for a combo. The two ingredients and
            // the combo itself are left out.
            Assert.Equal(new[] { "Булка", "Чай" }, foods.GetFoodsForCombo().Select(f => f.Name).OrderBy(n => n));
            foods.CreateComboItem(new ComboItem { ComboId = lunch.Id, ItemId = bun.Id, Price = 50, Quantity = 2 });
            foods.CreateComboItem(new ComboItem { ComboId = lunch.Id, ItemId = tea.Id, Price = 20, Quantity = 1 });
            var combo = foods.GetModelById(lunch.Id);
            // Combo price is line price times quantity: bun 50 × 2 + tea 20 × 1 = 120. Combo cost
            // uses each item's own cost: bun 3 × 2 + tea 10 × 1 = 16.
            Assert.Equal(120m, combo.Price);
            Assert.Equal(16m, combo.CostPrice);
            var items = foods.GetComboItems(lunch.Id);
            Assert.Equal(new[] { "Булка", "Чай" }, items.Select(i => i.Item).OrderBy(n => n));

            var teaLine = items.Single(i => i.ItemId == tea.Id);
            teaLine.Quantity = 3;
            foods.UpdateComboItem(teaLine);
            // Raising tea to quantity 3 gives 50 × 2 + 20 × 3 = 160. With both lines deleted, the
            // price falls to 0.
            Assert.Equal(160m, foods.GetModelById(lunch.Id).Price);
            foods.DeleteComboItem(items.Single(i => i.ItemId == bun.Id));
            foods.DeleteComboItem(teaLine);
            Assert.Equal(0m, foods.GetModelById(lunch.Id).Price);
        }

        [Fact]
        public void FloorHasShopsWithPrintersHallsTablesAndTills()
        {
            var session = CafeDb.New();
            var shops = new ShopManager(session);
            var bakery = new Shop { EntityState = EntityState.Added, Name = "Пекарня", PrinterName = "bakery", PrintAnyOrders = true };
            Assert.Equal(ActionResults.Success, shops.Save(bakery).Result);
            bakery.PrinterName = "oven";
            // Saving the same object again as Modified updates the shop rather than adding a
            // second one. PrintAnyOrders must survive an update that changes only the printer
            // name.
            bakery.EntityState = EntityState.Modified;
            Assert.Equal(ActionResults.Success, shops.Save(bakery).Result);
            var stored = shops.GetModelById(bakery.Id);
            Assert.Equal("oven", stored.PrinterName);
            Assert.True(stored.PrintAnyOrders);

            var halls = new TableHallManager();
            // Hall 1 comes from the seed. The rename must show through the static GetHallName, the
            // instance Get and the static list alike.
            Assert.Equal("Основной", TableHallManager.GetHallName(1));
            var terrace = halls.New("Терраса");
            Assert.Equal("Терраса", TableHallManager.GetHallName(terrace.Id));
            halls.Edit(new TableHall { Id = terrace.Id, Name = "Веранда" });
            Assert.Equal("Веранда", TableHallManager.GetHallName(terrace.Id));
            Assert.Equal("Веранда", halls.Get(terrace.Id).Name);
            Assert.Equal(new[] { "Веранда", "Основной" }, TableHallManager.Get().Select(h => h.Name).OrderBy(n => n));

            var table = CafeSetup.Table(session, "5", terrace.Id);
            var tables = new TableManager(session);
            var model = tables.GetModelById(table);
            Assert.Equal("5", model.Name);
            Assert.Equal(terrace.Id, model.HallId);
            // Width 100 was saved, and the check allows 99 or 100 on read-back. The default
            // waiter, waiter00, is shown by its display name.
            Assert.InRange(model.Width, 99, 100);
            Assert.Equal("Официант 0", model.DefaultWaiter);

            // A hall that still holds a table can't be removed, and the manager throws a plain
            // Exception.
            Assert.Throws<Exception>(() => halls.Remove(terrace.Id));
            model.EntityState = EntityState.Deleted;
            Assert.Equal(ActionResults.Success, tables.Save(model).Result);
            // After deletion, no table is left among those not marked deleted.
            Assert.Empty(tables.GetModelsList(t => !t.IsDeleted));

            // The seed holds two tills, in this order.
            Assert.Equal(new[] { "Касса 1", "Касса 2" }, new CashierManager().GetCashiers().Select(c => c.Name));
        }

        [Fact]
        public void FloorAndMenuNamesAreUniqueAmongItemsNotDeleted()
        {
            var session = CafeDb.New();
            var shops = new ShopManager(session);
            // The seed already has a shop named Бар, so a new shop with that name is refused.
            Assert.Equal(ActionResults.DuplicateItem, shops.Save(new Shop { EntityState = EntityState.Added, Name = "Бар" }).Result);
            var bar = shops.GetModelsList(s => s.Name == "Кухня").Single();
            bar.Name = "Бар";
            bar.EntityState = EntityState.Modified;
            // Renaming the seeded Кухня shop to Бар clashes too. Putting its own name back then
            // succeeds, so an item never counts as a duplicate of itself.
            Assert.Equal(ActionResults.DuplicateItem, shops.Save(bar).Result);
            bar.Name = "Кухня";
            Assert.Equal(ActionResults.Success, shops.Save(bar).Result);

            var category = CafeSetup.Category();
            var tea = CafeSetup.Food(session, "Чай", FoodType.Product, 20, 10, category);
            var foods = new FoodManager(session);
            // A second food named Чай is refused while the first exists. Once the first is
            // deleted, it drops out of the combo list and its name is free again.
            Assert.Equal(ActionResults.DuplicateItem, foods.Save(new Food { EntityState = EntityState.Added, Name = "Чай", CategoryId = category, ShopId = 1 }).Result);
            tea.EntityState = EntityState.Deleted;
            Assert.Equal(ActionResults.Success, foods.Save(tea).Result);
            Assert.DoesNotContain(foods.GetFoodsForCombo(), f => f.Name == "Чай");
            CafeSetup.Food(session, "Чай", FoodType.Product, 25, 10, category);

            var tables = new TableManager(session);
            var first = CafeSetup.Table(session, "1");
            // NewTable builds a table without saving it, so the repeated name 1 reaches
            // TableManager.Save and comes back as DuplicateItem.
            Assert.Equal(ActionResults.DuplicateItem, tables.Save(CafeSetup.NewTable(session, "1")).Result);
            var second = CafeSetup.NewTable(session, "2");
            second.Width = 39;
            // Width 39 is below the minimum size the manager allows, so a table that is otherwise
            // valid is refused.
            Assert.Equal(ActionResults.ValidMinSize, tables.Save(second).Result);
            var renamed = tables.GetModelById(first);
            renamed.EntityState = EntityState.Modified;
            // Resaving an unchanged table as Modified must not clash with its own name.
            Assert.Equal(ActionResults.Success, tables.Save(renamed).Result);
        }

        [Fact]
        public void TechCardCostComesFromItsIngredientsAndPinsAreUniqueAcrossUsers()
        {
            var session = CafeDb.New();
            var category = CafeSetup.Category();
            var flour = CafeSetup.Food(session, "Мука", FoodType.Ingredient, 0, 0.5m, category);
            var bun = CafeSetup.Food(session, "Булка", FoodType.TechCard, 40, 7, category);
            var foods = new FoodManager(session);
            // With no ingredients yet, the cost given on save, 7, stands.
            Assert.Equal(7m, foods.GetModelById(bun.Id).CostPrice);
            foods.CreateTechnoCardIngredient(new TechCardIngredient { TechCardId = bun.Id, IngredientId = flour.Id, Brutto = 6, Netto = 5 });
            bun.CostPrice = 99;
            bun.EntityState = EntityState.Modified;
            // Once the tech card has an ingredient, a cost set by hand is replaced on save: 6
            // brutto × 0.5 = 3, not 99.
            Assert.Equal(ActionResults.Success, foods.Save(bun).Result);
            Assert.Equal(3m, foods.GetModelById(bun.Id).CostPrice);

            Guid admin, waiter;
            using (var context = new CafeContext())
            {
                admin = context.Set<DbUser>().Single(u => u.UserName == "admin").Id;
                waiter = context.Set<DbUser>().Single(u => u.UserName == "waiter00").Id;
            }
            // Setting 0000 for admin throws, while waiter00 may set it. Admin can then take the
            // unused PIN 4321.
            Assert.Throws<Exception>(() => SecurityManager.SetPIN(admin, "0000"));
            SecurityManager.SetPIN(waiter, "0000");
            SecurityManager.SetPIN(admin, "4321");
            // The PIN is read back from the user's IPAddress column, which is where SetPIN stores
            // it.
            using (var context = new CafeContext())
                Assert.Equal("4321", context.Set<DbUser>().Single(u => u.Id == admin).IPAddress);
        }
    }
}
