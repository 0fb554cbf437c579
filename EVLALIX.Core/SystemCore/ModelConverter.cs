/*
 * Copies the fields shared by entities and models into a newly created model. A null entity yields
 * a new model with default values, never null.
 */
using EVLALIX.Core.Library;
using EVLALIX.Library.SystemModels;

namespace EVLALIX.Core.SystemCore
{
    public static class ModelConverter
    {
        public static TModel GetModel<TEntity, TId, TModel>(TEntity entity)
            where TEntity : BaseObject<TId>, new()
            where TModel : BaseModel<TId>, new()
        {
            var model = new TModel();
            // A null entity skips the copy, so the model keeps the defaults from new TModel().
            if (entity != null)
            {
                model.Id = entity.Id;
                model.rowguid = entity.rowguid;
                model.IsDeleted = entity.IsDeleted;
            }
            return model;
        }

        /// <summary>
        /// Used when the types have no Id, so only rowguid and IsDeleted are copied.
        /// </summary>
        public static TModel GetModel<TEntity, TModel>(TEntity entity)
            where TEntity : BaseObject
            where TModel : BaseModel, new()
        {
            var model = new TModel();
            if (entity != null)
            {
                model.rowguid = entity.rowguid;
                model.IsDeleted = entity.IsDeleted;
            }
            return model;
        }
    }
}
