/*
 * Maps food items between the Food model and the DbFood entity on top of a generic base manager,
 * rejects duplicate names on save, and keeps derived prices of tech cards and combos in step with
 * their child rows. A tech card's cost price is the sum over its ingredient rows of ingredient
 * cost price times Brutto. A combo's cost price and price are sums over its item rows of item cost
 * price or row price times quantity. Each create, update or delete of an ingredient or combo item
 * saves the child row first, then recalculates and saves the parent food, so the recalculation
 * query sees the change. Save also recalculates a tech card's cost before handing off to the base
 * class.
 */
using Evlalix.Cafe.Core.Library;
using Evlalix.Cafe.Library.Models;
using EVLALIX.Core.SystemCore;
using EVLALIX.Library.Enums;
using EVLALIX.Library.SystemModels;
using System;
using System.Linq.Expressions;
using System.Linq;
using System.Data.Entity;
using System.Collections.Generic;
using EntityState = System.Data.EntityState;

namespace Evlalix.Cafe.Core.BusinessLogic
{
    class FoodManager : BaseManager<DbFood, Guid, Food, CafeContext>
    {
        internal FoodManager(string SessionId) : base(SessionId)
        {
            this.Audit = false;
        }

        protected override string DefaultSortField
        {
            get
            {
                return "SortOrder";
            }
        }

        protected override DbFood GetEntity(Food model, DbFood entity = null)
        {
            if (model != null)
            {
                // Giving the model a new Guid here means the caller's model object also carries
                // the generated id after the call, matching the entity.
                if (model.Id == Guid.Empty)
                {
                    model.Id = Guid.NewGuid();
                }
                // With no entity passed in, a new one is built with the model's id; otherwise the
                // given entity is updated in place.
                if (entity == null)
                {
                    entity = new DbFood(model.Id);
                }
                // Only the fields listed below are copied, so IsDeleted and any other column of an
                // existing entity keep their stored values.
                entity.Type = model.Type;
                entity.Name = model.Name;
                entity.SortOrder = model.SortOrder;
                entity.CategoryId = model.CategoryId;
                entity.ImageId = model.ImageId;
                entity.PiecesInUnit = model.PiecesInUnit;
                entity.CostPrice = model.CostPrice;
                entity.Price = model.Price;
                entity.SaleIsBlocked = model.SaleIsBlocked;
                entity.Rest = model.Rest;
                entity.ShopId = model.ShopId;

                entity.Notes = model.Notes;
                entity.ModifiersLine = model.ModifiersLine;
                entity.IdentityCode = model.IdentityCode;
                entity.VAT = model.VAT;
                entity.PackageCode = model.PackageCode;
                entity.PackageName = model.PackageName;
            }

            // A null model returns the entity argument as it came in, which is null when none was
            // given.
            return entity;
        }

        protected override Food GetModel(DbFood entity)
        {
            if (entity != null)
            {
                return entity.GetModel();
            }
            return null;
        }

        protected override ActionResult ValidateOnSave(Food model, Expression<Func<DbFood, bool>> filter = null)
        {
            if (base.ValidateOnSave(model, filter) == ActionResults.Success)
            {
                // On Added, a clash is any non-deleted food with the same name; on Modified the
                // food's own row is excluded by id, so resaving it under its current name does not
                // clash with itself. Deleted keeps the caller's filter.
                switch (model.EntityState)
                {
                    case EntityState.Deleted:
                        break;
                    case EntityState.Added:
                        filter = f => (f.Name == model.Name && f.IsDeleted == false);
                        break;
                    case EntityState.Modified:
                        filter = f => (f.Name == model.Name && f.Id != model.Id && f.IsDeleted == false);
                        break;
                }
            }

            // The base check runs again with the name filter chosen above, or with the caller's
            // filter when the first run did not succeed or the state matched no case.
            return base.ValidateOnSave(model, filter);
        }

        public override ActionResult Save(Food model, Expression<Func<DbFood, bool>> filter = null)
        {
            // Example: ingredients with cost 2.0 and Brutto 0.5 plus cost 10.0 and Brutto 0.1 give
            // 1.0 + 1.0 = 2.0. With no ingredient rows the model's own CostPrice is kept, unlike
            // UpdateFoodCostPrice, which sets 0.
            if (model.Type == FoodType.TechCard)
            {
                var technoCardIngredientCostPrices = _DataAccess._Context.TechCardIngredients.Where(i => i.TechCardId == model.Id).Select(i => i.Ingredient.CostPrice * i.Brutto);
                if (technoCardIngredientCostPrices.Any())
                {
                    model.CostPrice = technoCardIngredientCostPrices.Sum();
                }
            }
            return base.Save(model, filter);
        }

        /// <summary>
        /// Техкарт
        /// </summary>
        /// <param name="technoCardId"></param>
        /// <returns></returns>
        public List<TechCardIngredient> GetTechCardIngredients(Guid technoCardId)
        {
            try
            {
                // Rows are loaded together with their Ingredient and mapped one by one. On any
                // exception the error is logged and null is returned rather than an empty list, so
                // callers must check for null.
                var itemList = _DataAccess._Context.TechCardIngredients.Include(i => i.Ingredient).Where(w => w.TechCardId == technoCardId).ToList();
                List<TechCardIngredient> returnValue = new List<TechCardIngredient>();
                foreach (var item in itemList)
                {
                    returnValue.Add(item.GetModel());
                }

                return returnValue;
            }
            catch (Exception exception)
            {
                Logger.Write(exception, this._User);
                return null;
            }
        }

        internal void CreateTechnoCardIngredient(TechCardIngredient model)
        {
            try
            {
                // The row gets a fresh id; any Id on the model is ignored. Exceptions from the
                // insert are logged and rethrown.
                DbTechCardIngredient newItem = new DbTechCardIngredient()
                {
                    Id = Guid.NewGuid(),
                    TechCardId = model.TechCardId,
                    IngredientId = model.IngredientId,
                    Brutto = model.Brutto,
                    Netto = model.Netto,
                };
                _DataAccess._Context.TechCardIngredients.Add(newItem);
                _DataAccess._Context.SaveChanges();
                // Runs only after SaveChanges so that the sum includes the new row.
                // UpdateFoodCostPrice logs its own errors without rethrowing, so a failure there
                // leaves the row saved and the old cost in place.
                UpdateFoodCostPrice(model.TechCardId);
            }
            catch (Exception exception)
            {
                Logger.Write(exception, this._User);
                throw;
            }
        }

        internal void UpdateTechnoCardIngredient(TechCardIngredient model)
        {
            try
            {
                // An id that is not found does nothing and raises no error. TechCardId on the
                // stored row is never changed here; the recalculation uses the model's TechCardId.
                DbTechCardIngredient item = _DataAccess._Context.TechCardIngredients.Find(model.Id);
                if (item != null)
                {
                    item.IngredientId = model.IngredientId;
                    item.Brutto = model.Brutto;
                    item.Netto = model.Netto;
                    _DataAccess._Context.SaveChanges();
                    UpdateFoodCostPrice(model.TechCardId);
                }
            }
            catch (Exception exception)
            {
                Logger.Write(exception, this._User);
                throw;
            }
        }

        internal void DeleteTechnoCardIngredient(TechCardIngredient model)
        {
            try
            {
                DbTechCardIngredient item = _DataAccess._Context.TechCardIngredients.Find(model.Id);
                if (item != null)
                {
                    _DataAccess._Context.TechCardIngredients.Remove(item);
                    _DataAccess._Context.SaveChanges();
                    // Removing the last ingredient makes the recalculation set the tech card's
                    // cost price to 0.
                    UpdateFoodCostPrice(model.TechCardId);
                }
            }
            catch (Exception exception)
            {
                Logger.Write(exception, this._User);
                throw;
            }
        }

        /// <summary>
        /// Loads the food by id and leaves any food that is not a tech card untouched. Called only
        /// after the ingredient change has been saved, and it saves again itself.
        /// </summary>
        void UpdateFoodCostPrice(Guid id)
        {
            try
            {
                DbFood food = GetById(id);

                if (food.Type != FoodType.TechCard)
                {
                    return;
                }

                // The same sum as in Save, but an empty set gives 0 here.
                var technoCardIngredientCostPrices = _DataAccess._Context.TechCardIngredients.Where(i => i.TechCardId == id).Select(i => i.Ingredient.CostPrice * i.Brutto);
                food.CostPrice = technoCardIngredientCostPrices.Any() ? technoCardIngredientCostPrices.Sum() : 0;

                _DataAccess._Context.SaveChanges();
            }
            catch (Exception exception)
            {
                Logger.Write(exception, this._User);
            }
        }

        /// <summary>
        /// Комбо
        /// </summary>
        /// <returns></returns>
        public List<Food> GetFoodsForCombo()
        {
            try
            {
                // Only non-deleted products and tech cards are offered as combo parts, so combos
                // cannot contain other combos through this list. Returns null on error.
                var itemList = _DataAccess._Context.Foods.Where(w => (w.Type == FoodType.Product || w.Type == FoodType.TechCard) && w.IsDeleted == false).ToList();
                List<Food> returnValue = new List<Food>();
                foreach (var item in itemList)
                {
                    returnValue.Add(item.GetModel());
                }

                return returnValue;
            }
            catch (Exception exception)
            {
                Logger.Write(exception, this._User);
                return null;
            }
        }

        public List<ComboItem> GetComboItems(Guid comboId)
        {
            try
            {
                // Rows are loaded with their Item and mapped in order; null on error, as with the
                // ingredient list.
                var itemList = _DataAccess._Context.ComboItems.Include(i => i.Item).Where(w => w.ComboId == comboId).ToList();
                List<ComboItem> returnValue = new List<ComboItem>();
                foreach (var item in itemList)
                {
                    returnValue.Add(item.GetModel());
                }

                return returnValue;
            }
            catch (Exception exception)
            {
                Logger.Write(exception, this._User);
                return null;
            }
        }

        internal void CreateComboItem(ComboItem model)
        {
            try
            {
                DbComboItem newItem = new DbComboItem()
                {
                    ComboId = model.ComboId,
                    ItemId = model.ItemId,
                    Price = model.Price,
                    Quantity = model.Quantity,                   
                };
                _DataAccess._Context.ComboItems.Add(newItem);
                _DataAccess._Context.SaveChanges();
                // Runs after the insert is saved so that the new item counts in the combo's
                // totals.
                UpdateFoodPrices(model.ComboId);
            }
            catch (Exception exception)
            {
                Logger.Write(exception, this._User);
                throw;
            }
        }

        internal void UpdateComboItem(ComboItem model)
        {
            try
            {
                // A missing id is silently ignored, and ComboId on the stored row is not changed.
                DbComboItem item = _DataAccess._Context.ComboItems.Find(model.Id);
                if (item != null)
                {
                    item.ItemId = model.ItemId;
                    item.Price = model.Price;
                    item.Quantity = model.Quantity;
                    _DataAccess._Context.SaveChanges();
                    UpdateFoodPrices(model.ComboId);
                }
            }
            catch (Exception exception)
            {
                Logger.Write(exception, this._User);
                throw;
            }
        }

        internal void DeleteComboItem(ComboItem model)
        {
            try
            {
                DbComboItem item = _DataAccess._Context.ComboItems.Find(model.Id);
                if (item != null)
                {
                    _DataAccess._Context.ComboItems.Remove(item);
                    _DataAccess._Context.SaveChanges();
                    UpdateFoodPrices(model.ComboId);
                }
            }
            catch (Exception exception)
            {
                Logger.Write(exception, this._User);
                throw;
            }
        }

        /// <summary>
        /// Example: an item with cost 3 and row price 5 at quantity 2, plus one with cost 1 and row
        /// price 2 at quantity 1, give cost price 3·2 + 1·1 = 7 and price 5·2 + 2·1 = 12. The
        /// combo's Price is overwritten on every item change, and foods of any other type are left
        /// untouched.
        /// </summary>
        void UpdateFoodPrices(Guid id)
        {
            try
            {
                DbFood food = GetById(id);

                if (food.Type != FoodType.Combo)
                {
                    return;
                }

                var itemList = _DataAccess._Context.ComboItems.Where(i => i.ComboId == id).Select(i => new { CostPrice = i.Item.CostPrice * i.Quantity, Price = i.Price * i.Quantity });
                // Each Sum runs the projected query again, so the two totals and the Any check are
                // separate queries over the same rows.
                bool hasItems = itemList.Any();
                food.CostPrice = hasItems ? itemList.Select(s => s.CostPrice).Sum() : 0;
                food.Price = hasItems ? itemList.Select(s => s.Price).Sum() : 0;
  
                _DataAccess._Context.SaveChanges();
            }
            catch (Exception exception)
            {
                Logger.Write(exception, this._User);
            }
        }
    }
}
