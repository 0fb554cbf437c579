/*
 * Maps stored protected-object rows, keyed by a string id, to ProtectedObject models and back,
 * copying the group, name, model id and the five capability flags (create, delete, navigate, read,
 * write) in both directions. Listing through GetAll leaves out every row marked hidden. The static
 * Transform builds a model without a manager instance, and RoleManager uses it to fill each
 * permission's protected object. GetModelByType uses a .NET type's full name as the id.
 */
using EVLALIX.Core.Library;
using EVLALIX.Core.Library.Security;
using EVLALIX.Core.SystemCore;
using EVLALIX.Library.Enums;
using EVLALIX.Library.SystemModels;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace EVLALIX.Core.Managers.Security
{
    public class ProtectedObjectManager : BaseManager<DbProtectedObject, String, ProtectedObject, EVLALIXContext>
    {
        public ProtectedObjectManager(string SessionId) : base(SessionId)
        {
        }

        #region Transforms
        /// <summary>
        /// Fills the passed entity in place, or a new one created with the model's id. A null model
        /// returns the entity argument unchanged, which may itself be null. IsHidden is never
        /// copied, so a model cannot change it.
        /// </summary>
        protected override DbProtectedObject GetEntity(ProtectedObject model, DbProtectedObject entity = null)
        {
            if (model != null)
            {
                if (entity == null) entity = new DbProtectedObject(model.Id);
                entity.IsDeleted = model.IsDeleted;
                entity.Group = model.Group;
                entity.Name = model.Name;
                entity.ModelId = model.ModelId;
                entity.IsCreatable = model.IsCreatable;
                entity.IsDeletable = model.IsDeletable;
                entity.IsNavigatable = model.IsNavigatable;
                entity.IsReadable = model.IsReadable;
                entity.IsWriteable = model.IsWriteable;
            }
            return entity;
        }

        /// <summary>
        /// Starts from the base mapping and then overlays the protected-object fields, so a null
        /// entity yields null.
        /// </summary>
        protected override ProtectedObject GetModel(DbProtectedObject entity)
        {
            ProtectedObject protectedObject = null;
            if (entity != null)
            {
                protectedObject = base.GetModel(entity);
                protectedObject.ModelId = entity.ModelId;
                protectedObject.Group = entity.Group;
                protectedObject.Name = entity.Name;
                protectedObject.IsCreatable = entity.IsCreatable;
                protectedObject.IsDeletable = entity.IsDeletable;
                protectedObject.IsNavigatable = entity.IsNavigatable;
                protectedObject.IsReadable = entity.IsReadable;
                protectedObject.IsWriteable = entity.IsWriteable;
            }
            return protectedObject;
        }
        #endregion
        #region Override Methods

        protected override ActionResult ValidateOnSave(ProtectedObject model, Expression<Func<DbProtectedObject, bool>> filter = null)
        {
            return base.ValidateOnSave(model, filter);
        }

        /// <summary>
        /// Hidden objects are left out of every query built on this listing.
        /// </summary>
        protected override IQueryable<DbProtectedObject> GetAll()
        {
            return base.GetAll().Where(w => w.IsHidden == false);
        }
        #endregion

        /// <summary>
        /// Unlike GetModel, this copies Id and IsDeleted itself rather than going through the base
        /// mapping, and returns null for a null entity.
        /// </summary>
        internal static ProtectedObject Transform(DbProtectedObject entity)
        {
            ProtectedObject protectedObject = null;
            if (entity != null)
            {
                protectedObject = new ProtectedObject()
                {
                    Id = entity.Id,
                    ModelId = entity.ModelId,
                    IsDeleted = entity.IsDeleted,
                    Group = entity.Group,
                    Name = entity.Name,
                    IsCreatable = entity.IsCreatable,
                    IsDeletable = entity.IsDeletable,
                    IsNavigatable = entity.IsNavigatable,
                    IsReadable = entity.IsReadable,
                    IsWriteable = entity.IsWriteable
                };
            }
            return protectedObject;
        }

        /// <summary>
        /// For a type Bar.Foo, this looks up id "Bar.Foo". A null type throws a
        /// NullReferenceException.
        /// </summary>
        public ProtectedObject GetModelByType(Type type)
        {
            return GetModelById(type.FullName);
        }
    }
}
