/*
 * Maps shops between the Shop model and the DbShop entity, keyed by int, with auditing turned off.
 * Saving checks for duplicate shop names through the base validation.
 */
using Evlalix.Cafe.Library.Models;
using EVLALIX.Core.SystemCore;
using EVLALIX.Library.Enums;
using EVLALIX.Library.SystemModels;
using System;
using System.Linq.Expressions;
using Evlalix.Cafe.Core.Library;
using System.Data;

namespace Evlalix.Cafe.Core.BusinessLogic
{
    class ShopManager : BaseManager<DbShop, int, Shop, CafeContext>
    {
        internal ShopManager(string SessionId) : base(SessionId)
        {
            this.Audit = false;
        }

        protected override DbShop GetEntity(Shop model, DbShop entity = null)
        {
            if (model != null)
            {
                // No id is generated for shops; a new entity takes the model's Id exactly as
                // given.
                if (entity == null)
                {
                    entity = new DbShop(model.Id);
                }

                // Only the name and the printing settings are copied, so other columns of an
                // existing entity keep their stored values.
                entity.Name = model.Name;
                entity.PrinterName = model.PrinterName;
                entity.PrintAnyOrders = model.PrintAnyOrders;
            }

            return entity;
        }

        protected override Shop GetModel(DbShop entity)
        {
            if (entity != null)
            {
                return entity.GetModel();
            }
            return null;
        }

        protected override ActionResult ValidateOnSave(Shop model, Expression<Func<DbShop, bool>> filter = null)
        {
            // A valid result from the base check lets the duplicate-name filter below be set; the
            // base check then runs a second time with that filter.
            if (base.ValidateOnSave(model, filter) == ActionResults.Success)
            {
                switch (model.EntityState)
                {
                    // Deleted shops skip the name check; on Modified the shop's own row is
                    // excluded by id so it does not clash with itself.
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

            return base.ValidateOnSave(model, filter);
        }
    }
}
