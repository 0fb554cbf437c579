/*
 * Records stock movements for cafe foods and reports stock per food over a date range. SaveFlow
 * adds each entry's income minus write-off to the food's stored Rest and saves the non-empty
 * entries in one transaction, using GetEntity to build the rows. GetRest lists current stock as a
 * starting point for new entries. GetByProduct gives a dated ledger with running balances for one
 * food, and Get sums the same sources into one summary row per food. Both reports include dateFrom
 * and exclude dateTo, fold earlier activity into an opening balance, and subtract ordered items as
 * sales, charging tech-card orders to their ingredients by Brutto.
 */
using Evlalix.Cafe.Core.Library;
using Evlalix.Cafe.Library.Enums;
using Evlalix.Cafe.Library.Models;
using Evlalix.Cafe.Library.ReportModels;
using EVLALIX.Core.SystemCore;
using EVLALIX.Library.SystemModels;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Transactions;

namespace Evlalix.Cafe.Core.BusinessLogic
{
    internal class ProductFlowManager : EVLALIX.Core.SystemCore.BaseManager<DbProductFlow, Guid, ProductFlow, CafeContext>
    {
        #region Constructors

        internal ProductFlowManager(string SessionId) : base(SessionId) { Audit = false; }

        #endregion

        #region Methods

        /// <summary>
        /// When the model has an empty Id, a new one is written back to the model before the row is
        /// built, so both share the same key. A given entity is updated in place; otherwise a new
        /// one is created. Null Income or WriteOff is stored as 0, and a null model returns the
        /// entity argument unchanged.
        /// </summary>
        protected override DbProductFlow GetEntity(ProductFlow model, DbProductFlow entity = null)
        {
            if (model != null)
            {
                if (model.Id == Guid.Empty) model.Id = Guid.NewGuid();
                if (entity == null) entity = new DbProductFlow(model.Id);
                entity.FoodId = model.FoodId;
                entity.DateTime = model.DateTime;
                entity.UserName = model.UserName;
                entity.Income = model.Income ?? 0;
                entity.WriteOff = model.WriteOff ?? 0;
                entity.Notes = model.Notes;
            }
            return entity;
        }

        protected override ProductFlow GetModel(DbProductFlow entity)
        {
            return entity?.GetModel();
        }

        protected override ActionResult ValidateOnSave(ProductFlow model, Expression<Func<DbProductFlow, bool>> filter = null)
        {
            if (base.ValidateOnSave(model, filter) != EVLALIX.Library.Enums.ActionResults.Success)
            {

            }
            return base.ValidateOnSave(model, filter);
        }

        /// <summary>
        /// Lists every food that is not a tech card and is either not deleted or still has non-zero
        /// stock, so deleted items with leftover stock still appear. Each row carries the food's
        /// current Rest, the current time and the session user's name, with no amounts filled in.
        /// </summary>
        public List<ProductFlow> GetRest()
        {
            return _DataAccess._Context.Foods
                .Include(i => i.Category)
                .AsNoTracking()
                .Where(f => (!f.IsDeleted || f.Rest != 0) && f.Type != FoodType.TechCard)
                .Select(f => new ProductFlow
                {
                    FoodCategory = f.Category.Name,
                    Food = f.Name,
                    FoodId = f.Id,
                    DateTime = DateTime.Now,
                    UserName = _User.Name,
                    Rest = f.Rest
                })
                .ToList();
        }

        /// <summary>
        /// The whole batch succeeds or fails together: if SaveChanges throws, Complete is skipped
        /// and the scope rolls back on dispose. The exception is logged and rethrown unchanged.
        /// </summary>
        public void SaveFlow(List<ProductFlow> items)
        {
            try
            {
                using (TransactionScope scope = new TransactionScope())
                {
                    // Foods are loaded with tracking, so the Rest changes made in the loop are
                    // written by the single SaveChanges below.
                    List<DbFood> foods = _DataAccess._Context.Foods.ToList();
                    foreach (ProductFlow item in items)
                    {
                        DbFood food = foods.FirstOrDefault(f => f.Id == item.FoodId);
                        // Stock rises by Income and drops by WriteOff, a null amount counting as
                        // 0, as the stored row and the reports count them.
                        food.Rest += (item.Income ?? 0) - (item.WriteOff ?? 0);
                        // Stock has already been adjusted above. Rows whose Income and WriteOff
                        // are both 0 or null move nothing and are left unsaved.
                        if ((item.Income ?? 0) == 0 && (item.WriteOff ?? 0) == 0) continue;
                        _DataAccess._Context.ProductFlows.Add(GetEntity(item));
                    }
                    _DataAccess._Context.SaveChanges();

                    scope.Complete();
                }
            }
            catch (Exception e)
            {
                Logger.Write(e, _User);
                throw;
            }
        }

        /// <summary>
        /// Builds the ledger for one food in three steps: manual movements, then sales, then a
        /// running balance. Rows are sorted by time between an opening-balance row and a
        /// closing-balance row.
        /// </summary>
        public List<FlowByProduct> GetByProduct(Guid productId, DateTime dateFrom, DateTime dateTo)
        {
            // This query is reused twice, once for rows inside the period and once for the opening
            // sum before dateFrom.
            var flows = _DataAccess._Context.ProductFlows.AsNoTracking()
                .Where(f => f.FoodId == productId && f.IsDeleted == false);
            // Only rows that actually move stock are listed, each with its own date and the user
            // who recorded it.
            var list = flows
                .Where(f => f.DateTime >= dateFrom && f.DateTime < dateTo && (f.Income != 0 || f.WriteOff != 0))
                .Select(f => new FlowByProduct
                {
                    FoodId = f.Id,
                    DateTime = f.DateTime,
                    UserName = f.UserName,
                    Rest = 0,
                    Income = f.Income == 0 ? null : (decimal?)f.Income,
                    WriteOff = f.WriteOff == 0 ? null : (decimal?)f.WriteOff,
                    Notes = f.Notes
                })
                .ToList();
            // Casting to decimal? lets Sum return null instead of throwing when no earlier rows
            // exist, and ?? 0 turns that into 0. For example, earlier rows with income 10 and
            // write-off 3 give an opening rest of 7.
            decimal rest = flows.Where(w => w.DateTime < dateFrom).Sum(s => (decimal?)(s.Income - s.WriteOff)) ?? 0;


            // An ingredient is never ordered directly, so its sales come from ordered tech cards
            // that use it. Any other food counts its own order items.
            if (_DataAccess._Context.Foods.Find(productId).Type == FoodType.Ingredient)
            {

                // Joins each ordered item to the ingredient lines of its tech card and keeps only
                // the lines for this ingredient. Consumption is quantity times Brutto: 2 dishes
                // with 0.15 Brutto each give a sale of 0.3.
                var listSale = _DataAccess._Context.OrderItems.AsNoTracking()
                    .Join(
                        _DataAccess._Context.TechCardIngredients.Include(i => i.TechCard),
                        f => f.FoodId,
                        t => t.TechCardId,
                        (f, t) => new { f, t }
                        )
                    .Where(e => e.f.State == OrderItemState.Ordered && e.f.IsDeleted == false && e.f.Quantity != 0 && e.t.IngredientId == productId)
                    .Select(e => new
                    {
                        FoodId = e.t.IngredientId,
                        DateTime = e.f.TimeStamp,
                        UserName = _User.Name,
                        Rest = 0,
                        Sale = e.f.Quantity * e.t.Brutto,
                        TechCardQuantity = (int?)e.f.Quantity,
                        TechCardName = e.t.TechCard.Name,
                        OrderId = e.f.OrderId
                    });

                list.AddRange(listSale.Where(f => f.DateTime >= dateFrom && f.DateTime < dateTo)
                    .Select(f => new FlowByProduct
                    {
                        FoodId = f.FoodId,
                        DateTime = f.DateTime,
                        UserName = f.UserName,
                        Rest = 0,
                        Sale = f.Sale,
                        Notes = f.TechCardName + " x " + f.TechCardQuantity + " | Чек №" + f.OrderId
                    })
                    .ToList());

                // Tech-card consumption before the period lowers the opening balance, just as
                // direct sales do in the other branch.
                rest -= listSale.Where(w => w.DateTime < dateFrom).Sum(s => (decimal?)s.Sale) ?? 0;
            }
            else
            {

                var listSale = _DataAccess._Context.OrderItems.AsNoTracking()
                    .Where(f => f.FoodId == productId && f.State == OrderItemState.Ordered && f.IsDeleted == false);

                list.AddRange(listSale.Where(f => f.TimeStamp >= dateFrom && f.TimeStamp < dateTo)
                    .Select(f => new FlowByProduct
                    {
                        FoodId = f.Id,
                        DateTime = f.TimeStamp,
                        UserName = _User.Name,
                        Rest = 0,
                        Sale = f.Quantity,
                        Notes = "Чек №" + f.OrderId
                    })
                    .ToList());

                rest -= listSale.Where(w => w.TimeStamp < dateFrom).Sum(s => (decimal?)s.Quantity) ?? 0;
            }

            // Each row's Rest is the balance after that row, built by adding its Sum to the total
            // so far. For example, an opening balance of 10 followed by rows with Sums of +5 and
            // −3 gives Rest values of 15 and then 12.
            list = list.OrderBy(o => o.DateTime).ToList();
            decimal restCurrent = rest;
            foreach (var item in list)
            {
                restCurrent += item.Sum;
                item.Rest = restCurrent;
            }

            // The opening row comes first and is dated dateFrom. The closing row, added last and
            // dated dateTo, takes the final running balance, or the opening balance if the period
            // has no rows.
            list.Insert(0, new FlowByProduct
            {
                DateTime = dateFrom,
                Rest = rest,
                Notes = "Остаток на начало"
            });
            list.Add(new FlowByProduct
            {
                DateTime = dateTo,
                Rest = restCurrent,
                Notes = "Остаток на конец"
            });

            return list;
        }

        /// <summary>
        /// Gathers partial rows per food from six queries: period movements, earlier movements,
        /// period tech-card ingredient use, earlier ingredient use, period direct sales and earlier
        /// direct sales. The final GroupBy then merges them into one row per food.
        /// </summary>
        public List<FlowByProduct> Get(DateTime dateFrom, DateTime dateTo)
        {
            var flows = _DataAccess._Context.ProductFlows.AsNoTracking().Where(f => f.IsDeleted == false);

            var list = flows.Where(f => f.DateTime >= dateFrom && f.DateTime < dateTo)
                .GroupBy(f => f.FoodId)
                .Select(summary => new FlowByProduct
                {
                    FoodId = summary.Key,
                    Income = summary.Sum(s => s.Income),
                    WriteOff = summary.Sum(s => s.WriteOff)
                })
                .ToList();

            // Earlier movements go into Rest as income minus write-off. Earlier sales below are
            // added as negative Rest, so the summed Rest is the opening balance.
            list.AddRange(flows.Where(w => w.DateTime < dateFrom)
                .GroupBy(f => f.FoodId)
                .Select(summary => new FlowByProduct
                {
                    FoodId = summary.Key,
                    Rest = summary.Sum(s => s.Income - s.WriteOff)
                })
                .ToList());

            // Every ordered tech card charges each of its ingredients with quantity times Brutto.
            // The same order item still counts as a direct sale of the tech card in restItems.
            var restTechCards = _DataAccess._Context.OrderItems.AsNoTracking()
                .Join(
                    _DataAccess._Context.TechCardIngredients.Include(i => i.TechCard),
                    f => f.FoodId,
                    t => t.TechCardId,
                    (f, t) => new { f, t }
                    )
                .Where(e => e.f.State == OrderItemState.Ordered && e.f.IsDeleted == false && e.f.Quantity != 0)
                .Select(e => new { FoodId = e.t.IngredientId, DateTime = e.f.TimeStamp, Sale = e.f.Quantity * e.t.Brutto });

            list.AddRange(restTechCards
                .Where(w => w.DateTime >= dateFrom && w.DateTime < dateTo)
                .GroupBy(f => f.FoodId)
                .Select(summary => new FlowByProduct
                {
                    FoodId = summary.Key,
                    Sale = summary.Sum(s => s.Sale),
                }));

            list.AddRange(restTechCards
                .Where(w => w.DateTime < dateFrom)
                .GroupBy(f => f.FoodId)
                .Select(summary => new FlowByProduct
                {
                    FoodId = summary.Key,
                    Rest = -1 * summary.Sum(s => s.Sale)
                }));

            // Direct sales cover every ordered food, tech cards included, grouped by the ordered
            // food's own Id.
            var restItems = _DataAccess._Context.OrderItems.AsNoTracking()
                .Where(f => f.State == OrderItemState.Ordered && f.IsDeleted == false);

            list.AddRange(restItems
                .Where(w => w.TimeStamp >= dateFrom && w.TimeStamp < dateTo)
                .GroupBy(f => f.FoodId)
                .Select(summary => new FlowByProduct
                {
                    FoodId = summary.Key,
                    Sale = summary.Sum(s => s.Quantity),
                }));

            list.AddRange(restItems
                .Where(w => w.TimeStamp < dateFrom)
                .GroupBy(f => f.FoodId)
                .Select(summary => new FlowByProduct
                {
                    FoodId = summary.Key,
                    Rest = -1 * summary.Sum(s => s.Quantity)
                }));

            // join
            return list
                .GroupBy(item => item.FoodId)
                .Select(summary => new FlowByProduct
                {
                    FoodId = summary.Key,
                    Sale = summary.Sum(s => s.Sale),
                    Income = summary.Sum(s => s.Income),
                    WriteOff = summary.Sum(s => s.WriteOff),
                    Rest = summary.Sum(s => s.Rest)
                })
                .Join(
                    _DataAccess._Context.Foods,
                    item => item.FoodId,
                    food => food.Id,
                    (item, food) => new { item, food })
                .Where(f => f.item.Sale != 0 || f.item.Income != 0 || f.item.WriteOff != 0 || f.item.Rest != 0)
                .OrderBy(f => f.food.Name)
                .Select(f =>
                {
                    // The note labels the food's kind: product, tech card, or ingredient for any
                    // other type.
                    var item = new FlowByProduct
                    {
                        FoodId = f.item.FoodId,
                        Food = f.food.Name,
                        Notes = f.food.Type == FoodType.Product ? "Товар" : (f.food.Type == FoodType.TechCard ? "Техно карта" : "Ингредиент"),
                        Sale = f.item.Sale
                    };
                    // Tech cards keep only their sales figure. Income, write-off and stock are
                    // left null for them because their stock is not tracked here.
                    item.Income = f.food.Type != FoodType.TechCard ? f.item.Income : null;
                    item.WriteOff = f.food.Type != FoodType.TechCard ? f.item.WriteOff : null;
                    // Closing stock equals opening Rest plus income, minus write-off and sales.
                    // For example, opening 10, income 5, write-off 1 and sales 3 give 11.
                    item.Rest = f.food.Type != FoodType.TechCard ? ((f.item.Rest + f.item.Income) - f.item.WriteOff) - f.item.Sale : null;
                    return item;
                })
                .ToList();
        }
        #endregion
    }
}
