/*
 * Plugs Table models into the generic BaseManager by mapping them to and from DbTable entities and
 * adding table-specific save checks. When a model becomes an entity, any size or position above 1
 * is treated as pixels and divided by the primary screen's size, so the entity keeps fractions of
 * the screen. Saving rejects tables smaller than 40 on either side, then hands the base validation
 * a filter that selects other non-deleted tables with the same name.
 */
using EVLALIX.Library.Enums;
using EVLALIX.Library.SystemModels;
using Evlalix.Cafe.Core.Library;
using Evlalix.Cafe.Library.Models;
using EVLALIX.Core.SystemCore;
using System;
using System.Windows.Forms;
using System.Linq.Expressions;

namespace Evlalix.Cafe.Core.BusinessLogic
{
    class TableManager : BaseManager<DbTable, Guid, Table, CafeContext>
    {
        #region[Constructors]
        internal TableManager(string SessionId) : base(SessionId)
        {
            // Only this constructor turns auditing off; the one taking a DataAccessHelper leaves
            // the base setting.
            Audit = false;
        }

        internal TableManager(string SessionId, DataAccessHelper<CafeContext> DataAccess)  : base(SessionId, DataAccess)
        {
        }
        #endregion[Constructors]

        #region[GetEntity, GetModel]
        protected override DbTable GetEntity(Table model, DbTable entity = null)
        {
            if (model != null)
            {
                // An empty id is replaced on the model itself, so the caller sees the id the new
                // entity gets.
                if (model.Id == Guid.Empty)
                    model.Id = Guid.NewGuid();
                if (entity == null)
                    entity = new DbTable(model.Id);
                entity.Name = model.Name;
                entity.HallId = model.HallId;
                entity.DefaultWaiterId = model.DefaultWaiterId;
                entity.ServicePercentage = model.ServicePercentage;
                // Values of 1 or less are kept as fractions; larger ones are pixels, e.g. width
                // 192 on a 1920-pixel-wide screen is stored as 0.1.
                entity.Width = model.Width > 1 ? model.Width * 1.0m / Screen.PrimaryScreen.Bounds.Width : model.Width;
                entity.Height = model.Height > 1 ? model.Height * 1.0m / Screen.PrimaryScreen.Bounds.Height : model.Height;
                entity.LocationX = model.LocationX > 1 ? model.LocationX * 1.0m / Screen.PrimaryScreen.Bounds.Width : model.LocationX;
                entity.LocationY = model.LocationY > 1 ? model.LocationY * 1.0m / Screen.PrimaryScreen.Bounds.Height : model.LocationY;
                entity.ServiceType = model.ServiceType;
                entity.PriceForTimeItemId = model.PriceForTimeItemId;
                entity.PriceChargeMethod = model.PriceChargeMethod;
            }
            return entity;
        }

        protected override Table GetModel(DbTable entity)
        {
            if (entity != null)
                return entity.GetModel();
            return null;
        }
        #endregion[GetEntity, GetModel]

        #region[Validate]
        protected override ActionResult ValidateOnSave(Table model, Expression<Func<DbTable, bool>> filter = null)
        {
            var vrs = base.ValidateOnSave(model, filter);
            if (vrs == ActionResults.Success)
            {
                // A side under 40 returns ValidMinSize at once, skipping the name filter below.
                if (model.Width < 40 || model.Height < 40)
                {
                    return new ActionResult(ActionResults.ValidMinSize);
                }

                // Added tables match any non-deleted table with the same name; modified ones also
                // exclude their own id so they don't match themselves.
                switch (model.EntityState)
                { 
                    case System.Data.EntityState.Added:
                        filter = (f => f.Name == model.Name && f.IsDeleted == false);
                        break;
                    case System.Data.EntityState.Modified:
                        filter = (f => f.Name == model.Name && f.Id != model.Id && f.IsDeleted == false);
                        break;
                }
            }
            // The base check runs again with the name filter when one was set; for other states,
            // or when the first check failed, the caller's filter passes through unchanged.
            return base.ValidateOnSave(model, filter);
        }
        #endregion[Validate]
    }
}
