using System;
using System.ServiceModel;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity.Infrastructure;
using EVLALIX.Core.Library;
using EVLALIX.Core.Helpers;
using System.Data.Entity;
using EVLALIX.Library.SystemModels;
using EVLALIX.Library.Enums;
using EVLALIX.Library.Models.Security;
using System.Linq.Expressions;
using System.Transactions;
using System.Reflection;

namespace EVLALIX.Core.SystemCore
{
    /// <summary>
    /// Shared base for the data managers of one entity type. The constructor fixes the caller's
    /// session, user and rights for this TEntity, so every read and write is checked against those
    /// rights. Disposing the manager disposes its data access helper, including one handed in by
    /// the caller.
    /// </summary>
    public abstract class BaseManager<TEntity, TId, TModel, TContext> : IDisposable
        where TEntity : BaseObject<TId>, new()
        where TModel : BaseModel<TId>, new()
        where TContext : DbContext, new()
    {
        private bool disposed = false;
        private string sessionId = string.Empty;
        private DataAccessHelper<TContext> dataAccess;
        private User user;
        private RolePermission permission;
        protected bool Audit = true;
        private AuditManager<TContext> auditManager;

        /// <summary>
        /// Maps a model onto an entity. When entity is null a new one is expected; when given, the
        /// tracked entity from the context is to be filled in so that the change can be detected
        /// and saved.
        /// </summary>
        protected abstract TEntity GetEntity(TModel model, TEntity entity = null);

        /// <summary>
        /// Copies only the base fields. Derived managers override this to add their own fields. A
        /// null entity yields an empty model rather than null.
        /// </summary>
        protected virtual TModel GetModel(TEntity entity)
        {
            var model = new TModel();
            if (entity != null)
            {
                model.Id = entity.Id;
                model.rowguid = entity.rowguid;
                model.IsDeleted = entity.IsDeleted;
                model.ChangeDate = entity.ChangeDate;
            }
            return model;
        }

        protected virtual ShortModel GetShortModel(TEntity entity)
        {
            // Name comes from the entity's ToString, so each entity type controls how it reads in
            // short lists.
            var shortModel = new ShortModel() { IsDeleted = entity.IsDeleted, EntityState = System.Data.EntityState.Unchanged } ;
            shortModel.Name = entity.ToString();
            // Id, rowguid and ChangeDate are filled only when the key type is Guid. For any other
            // key type they stay at their defaults.
            if (typeof(TId) == typeof(Guid))
            {
                // The Id is read through the context entry's current values, so the entity must be
                // tracked by this manager's context.
                var entry = _DataAccess._Context.Entry(entity);
                shortModel.Id = entry.CurrentValues.GetValue<Guid>("Id");
                shortModel.rowguid = entity.rowguid;
                shortModel.ChangeDate = entity.ChangeDate;
            }
            return shortModel;
        }

        /// <summary>
        /// Base ordering applied before any requested sort, so that Skip and Take always run on an
        /// ordered query. The property name is resolved by name at run time.
        /// </summary>
        protected virtual string DefaultSortField
        {
            get
            {
                return "Id";
            }
        }

        protected DataAccessHelper<TContext> _DataAccess
        {
            get
            {
                return dataAccess;
            }
        }

        protected User _User
        {
            get
            {
                return user;
            }
        }

        protected string SessionId
        {
            get
            {
                return sessionId;
            }
        }

        protected RolePermission Permission
        {
            get
            {
                return permission;
            }
        }

        /// <summary>
        /// Throws a FaultException when the session is invalid, so no manager exists without a user
        /// and a permission set. The permission is looked up by the entity type's full name.
        /// </summary>
        public BaseManager(string SessionId)
        {
            if (StateManager.IsValidSessionId(SessionId))
            {
                dataAccess = new DataAccessHelper<TContext>();
                this.sessionId = SessionId;
                user = StateManager.GetUserBySessionId(SessionId);
                permission = StateManager.GetUserPermission(SessionId, new ProtectedObject() { Id = typeof(TEntity).FullName });
                auditManager = new AuditManager<TContext>(dataAccess, user);
            }
            else
            {
                throw new FaultException(EnumHelper.ToDescription(ActionResults.InvalidSessionID));
            }
        }

        /// <summary>
        /// Same checks as the other constructor, but shares a caller's data access helper. Managers
        /// built on one helper use the same context, so their saves can join one transaction.
        /// </summary>
        public BaseManager(string SessionId, DataAccessHelper<TContext> dataAccess)
        {
            if (StateManager.IsValidSessionId(SessionId))
            {
                this.dataAccess = dataAccess;
                this.sessionId = SessionId;
                user = StateManager.GetUserBySessionId(SessionId);
                permission = StateManager.GetUserPermission(SessionId, new ProtectedObject() { Id = typeof(TEntity).FullName });
                auditManager = new AuditManager<TContext>(dataAccess, user);
            }
            else
            {
                throw new FaultException(EnumHelper.ToDescription(ActionResults.InvalidSessionID));
            }
        }

        /// <summary>
        /// returns a model of the entity with the property Id = Id
        /// This methods throw an exception based on ---DATA ACCESS ERROR--- eategory.
        /// </summary>
        /// <param name="Id">Id of the target entity</param>
        public virtual TModel GetModelById(TId Id)
        {
            try
            {
                var entity = GetById(Id);
                var model = GetModel(entity);
                // rowguid is set again after GetModel, so a GetModel override that leaves it out
                // still returns it.
                model.rowguid = entity.rowguid;
                return model;
            }
            catch (Exception e)
            {
                Logger.Write(e, user);
                throw new FaultException(e.Message);
            }
        }

        /// <summary>
        /// Returns a List of all entities Model
        /// This methods throw an exception based on ---DATA ACCESS ERROR--- eategory.
        /// </summary>
        public virtual List<TModel> GetModelsList()
        {
            try
            {
                List<TModel> list = new List<TModel>();
                foreach (var entity in GetAll().ToList())
                {
                    var model = GetModel(entity);
                    model.rowguid = entity.rowguid;                    
                    list.Add(model);
                }
                return list;
            }
            catch (Exception e)
            {
                Logger.Write(e, user);
                throw new FaultException(e.Message);
            }
        }

        /// <summary>
        /// Returns a List of all entities Model based on the filter
        /// </summary>
        /// <param name="filter"></param>
        public virtual List<TModel> GetModelsList(Expression<Func<TEntity, bool>> filter = null)
        {
            try
            {
                List<TModel> list = new List<TModel>();
                IQueryable<TEntity> query = GetAll();
                if (filter != null)
                {
                    query = query.Where(filter);
                }
                foreach (var entity in query.ToList())
                {
                    var model = GetModel(entity);
                    model.rowguid = entity.rowguid;
                    list.Add(model);
                }
                return list;
            }
            catch (Exception e)
            {
                Logger.Write(e, user);
                throw new FaultException(e.Message);
            }
        }

        /// <summary>
        /// returns a page of entity Models 
        /// </summary>
        /// <param name="page">The requested page: size, index, sort list and active items flag</param>
        /// <param name="filter">a lambda expression for where</param>
        public virtual PageList<TModel> GetPage(Page page, Expression<Func<TEntity, bool>> filter = null)
        {
            try
            {
                IQueryable<TEntity> query = GetAll();
                // totalItems is counted before the filter is applied. It is the size of the whole
                // readable set, and the page's own count is taken after filtering.
                int totalItems = query.Count();
                if (filter != null)
                {
                    query = query.Where(filter);
                }
                // If the unfiltered set is empty, totalItems is 0 and the helper counts again on
                // the filtered query.
                return GetPage(page, query, totalItems);
            }
            catch (Exception e)
            {
                Logger.Write(e, user);
                // Errors come back as an error PageList rather than a fault, unlike the list
                // methods.
                return new PageList<TModel>(ActionResults.UnknownErrorCode, e.Message);
            }
        }

        /// <summary>
        /// returns a page of entity Models 
        /// </summary>
        /// <param name="page">The requested page: size, index, sort list and active items flag</param>
        /// <param name="parentFilter">The lamdba expression for parent filter (must be specified)</param>
        /// <param name="filter">a lambda expression for where</param>
        public virtual PageList<TModel> GetPage(Page page, Expression<Func<TEntity, bool>> parentFilter, Expression<Func<TEntity, bool>> filter = null)
        {
            try
            {
                // parentFilter is part of the total count; filter narrows the result only.
                IQueryable<TEntity> query = GetAll().Where(parentFilter);
                int totalItems = query.Count();
                if (filter != null)
                {
                    query = query.Where(filter);
                }
                return GetPage(page, query, totalItems);
            }
            catch (Exception e)
            {
                Logger.Write(e, user);
                return new PageList<TModel>(ActionResults.UnknownErrorCode, e.Message);
            }
        }

        /// <summary>
        /// returns a list of entity Short Models 
        /// </summary>
        /// <param name="page">The requested page: size, index, sort list and active items flag</param>
        /// <param name="filter">a lambda expression for where</param>
        public virtual PageList<ShortModel> GetShortPage(Page page, Expression<Func<TEntity, bool>> filter = null)
        {
            try
            {
                IQueryable<TEntity> query = GetAll();
                int totalItems = query.Count();
                if (filter != null)
                {
                    query = query.Where(filter);
                }
                return GetShortPage(page, query, totalItems);
            }
            catch (Exception e)
            {
                Logger.Write(e, user);
                return new PageList<ShortModel>(ActionResults.UnknownErrorCode, e.Message);
            }
        }

        /// <summary>
        /// returns a page of entity Models 
        /// </summary>
        /// <param name="page">The requested page: size, index, sort list and active items flag</param>
        /// <param name="collection">a collection of entities</param>
        /// <param name="totalCount">total number of items</param>
        protected virtual PageList<TModel> GetPage(Page page, IQueryable<TEntity> collection, int totalCount = 0)
        {
            try
            {
                // A missing page is the first page of 20.
                page = page ?? new Page() { Index = 1, Size = 20 };
                PageList<TModel> pageList = null;
                // A totalCount of 0 means "not supplied", so it is counted here. An empty set is
                // simply counted again.
                if (totalCount == 0)
                {
                    totalCount = collection.Count();
                }

                //----------------------------Filter-----------------
                if (page.IsOnlyActiveItems)
                {
                    collection = collection.Where(w => w.IsDeleted == false);
                }

                // DefaultSortField gives a stable order even when SortList is empty or names no
                // usable property.
                IOrderedQueryable<TEntity> orderedColl = collection.OrderBy(DefaultSortField);
                //------------------------Apply Sorting---------------
                if (page.SortList != null)
                {
                    bool first = true;
                    Type type = typeof(TEntity);
                    foreach (var entitySort in page.SortList)
                    {
                        // Property names are matched by reflection. Unknown names are skipped
                        // rather than rejected.
                        var prop = type.GetProperty(entitySort.Property);
                        if (prop != null)
                        {
                            // Only writable System types and enums, or Id, are sorted. Navigation
                            // and complex properties are skipped, since they cannot be ordered by
                            // name.
                            if ((prop.PropertyType.Namespace == "System" && prop.CanWrite) ||
                                entitySort.Property == "Id" ||
                                (prop.PropertyType.IsEnum && prop.CanWrite))
                            {
                                switch (entitySort.Direction)
                                {
                                    case SortDirection.Ascending:
                                        // The first accepted sort replaces the default order with
                                        // OrderBy. The ones after it are added with ThenBy.
                                        orderedColl = first ? orderedColl.OrderBy(entitySort.Property) : orderedColl.ThenBy(entitySort.Property);
                                        break;
                                    case SortDirection.Descending:
                                        orderedColl = first ? orderedColl.OrderByDescending(entitySort.Property) : orderedColl.ThenByDescending(entitySort.Property);
                                        break;
                                }
                                first = false;
                            }
                        }
                    }
                }

                //-------------------------Paging---------------------
                if (page != null)
                {
                    // totalitems counts after the filter and the active-only restriction;
                    // totalCount before them.
                    var totalitems = orderedColl.Count();
                    // Size 0 would divide by zero in the page count, so it falls back to 20.
                    if (page.Size == 0)
                    {
                        page.Size = 20;
                    }
                    // Ceiling of items divided by size. For example, 45 items with size 20 give 3
                    // pages.
                    var count = totalitems / page.Size + ((totalitems % page.Size == 0) ? 0 : 1);
                    if (page.Index < 1)
                    {
                        page.Index = 1;
                    }
                    // An index past the last page resets to page 1 rather than returning an empty
                    // page. With 0 items the count is 0, so the index is always reset to 1. The
                    // corrected index is written back into the caller's Page object.
                    if (page.Index > count)
                    {
                        page.Index = 1;
                    }

                    var items = orderedColl
                        .Skip((page.Index - 1) * page.Size)
                        .Take(page.Size)
                        .ToList();

                    List<TModel> modelList = new List<TModel>();
                    foreach (var item in items)
                    {
                        var model = GetModel(item);
                        modelList.Add(model);
                    }
                    // The returned Page reflects the corrected index and size.
                    pageList = new PageList<TModel>(page, totalCount, totalitems, modelList);
                }

                return pageList;
            }
            catch (Exception e)
            {
                Logger.Write(e, user);
                return new PageList<TModel>(ActionResults.UnknownErrorCode, e.Message);
            }
        }

        /// <summary>
        /// returns a list of entity Models 
        /// </summary>
        /// <param name="page">The requested page: size, index, sort list and active items flag</param>
        /// <param name="collection">a collection of entities</param>
        /// <param name="totalCount">total number of items</param>
        protected virtual PageList<ShortModel> GetShortPage(Page page, IQueryable<TEntity> collection, int totalCount = 0)
        {
            // Same rules as GetPage, but it maps with GetShortModel.
            try
            {
                page = page ?? new Page() { Index = 1, Size = 20 };
                PageList<ShortModel> pageList = null;
                if (totalCount == 0)
                {
                    totalCount = collection.Count();
                }

                //----------------------------Filter-----------------
                if (page.IsOnlyActiveItems)
                {
                    collection = collection.Where(w => w.IsDeleted == false);
                }

                IOrderedQueryable<TEntity> orderedColl = collection.OrderBy(DefaultSortField);
                //------------------------Apply Sorting---------------
                if (page.SortList != null)
                {
                    bool first = true;
                    Type type = typeof(TEntity);
                    foreach (var entitySort in page.SortList)
                    {
                        var prop = type.GetProperty(entitySort.Property);
                        if (prop != null)
                        {
                            if ((prop.PropertyType.Namespace == "System" && prop.CanWrite) ||
                                entitySort.Property == "Id" ||
                                (prop.PropertyType.IsEnum && prop.CanWrite))
                            {
                                switch (entitySort.Direction)
                                {
                                    case SortDirection.Ascending:
                                        orderedColl = first ? orderedColl.OrderBy(entitySort.Property) : orderedColl.ThenBy(entitySort.Property);
                                        break;
                                    case SortDirection.Descending:
                                        orderedColl = first ? orderedColl.OrderByDescending(entitySort.Property) : orderedColl.ThenByDescending(entitySort.Property);
                                        break;
                                }
                                first = false;
                            }
                        }
                    }
                }

                //-------------------------Paging---------------------
                if (page != null)
                {
                    var totalitems = orderedColl.Count();
                    if (page.Size == 0)
                    {
                        page.Size = 20;
                    }
                    var count = totalitems / page.Size + ((totalitems % page.Size == 0) ? 0 : 1);
                    if (page.Index < 1)
                    {
                        page.Index = 1;
                    }
                    if (page.Index > count)
                    {
                        page.Index = 1;
                    }

                    var items = orderedColl
                        .Skip((page.Index - 1) * page.Size)
                        .Take(page.Size)
                        .ToList();

                    List<ShortModel> modelList = new List<ShortModel>();
                    foreach (var item in items)
                    {
                        var model = GetShortModel(item);
                        modelList.Add(model);
                    }
                    pageList = new PageList<ShortModel>(page, totalCount, totalitems, modelList);
                }

                return pageList;
            }
            catch (Exception e)
            {
                Logger.Write(e, user);
                return new PageList<ShortModel>(ActionResults.UnknownErrorCode, e.Message);
            }
        }

        /// <summary>
        /// This metod validate the given model for Saving operations
        /// </summary>
        /// <param name="model">The entity Model object</param>
        /// <param name="filter">the expression filter for checking for existing items to prevent duplication</param>
        protected virtual ActionResult ValidateOnSave(TModel model, Expression<Func<TEntity, bool>> filter = null)
        {
            if (model == null)
            {
                return new ActionResult(ActionResults.InvalidInput);
            }
            if (filter != null)
            {
                // Any match of the filter counts as a duplicate, the edited record included. For
                // updates, the filter has to exclude the record's own Id.
                var count = GetAll().Where(filter).Count();
                if (count > 0)
                {
                    return new ActionResult(ActionResults.DuplicateItem);
                }
            }
            return new ActionResult(ActionResults.Success);
        }

        /// <summary>
        /// Creates a new Item in the relative Entity table
        /// This methods throw an exception based on ---ACTION ERROR--- eategory.
        /// </summary>
        /// <param name="entity">The entity object</param>
        protected ActionResults Create(TEntity entity)
        {
            if (permission.AllowCreate)
            {
                DbSet dbSet = _DataAccess._Context.Set(typeof(TEntity));
                // ChangeDate uses local server time.
                entity.ChangeDate = DateTime.Now;
                // A rowguid supplied by the caller is kept; only an empty one is generated.
                if (entity.rowguid == Guid.Empty)
                {
                    entity.rowguid = Guid.NewGuid();
                }
                dbSet.Add(entity);
                // Saves the whole context, so any other pending change tracked in it is written
                // and audited too.
                AuditAndSaveChanges();
                return ActionResults.Success;
            }
            else
            {
                return ActionResults.PermissionDeniedCreate;
            }
        }

        /// <summary>
        /// Updates the item in the relative Entity table
        /// This methods throw an exception based on ---ACTION ERROR--- eategory.
        /// </summary>
        /// <param name="entity">The entity object</param>
        protected ActionResults Update(TEntity entity)
        {
            if (permission.AllowWrite)
            {
                // The entity must already be tracked (found through this context). Changes are
                // detected from the tracked state rather than by attaching.
                entity.ChangeDate = DateTime.Now;
                AuditAndSaveChanges();
                return ActionResults.Success;
            }
            else
            {
                return ActionResults.PermissionDeniedWrite;
            }
        }

        /// <summary>
        /// Deletes an Item from DB
        /// This methods throw an exception based on ---DATA ACCESS ERROR--- eategory.
        /// </summary>
        /// <param name="entity">The entity object</param>
        protected ActionResults Delete(TEntity entity)
        {
            if (permission.AllowDelete)
            {
                    entity.ChangeDate = DateTime.Now;
                    // Soft delete flips the flag, so deleting a record that is already deleted
                    // restores it. No row is ever removed.
                    entity.IsDeleted = !entity.IsDeleted;
                AuditAndSaveChanges();
                return ActionResults.Success;
            }
            else
            {
                return ActionResults.PermissionDeniedDelete;
            }
        }

        /// <summary>
        /// Returns the Entity that has the given Id
        /// This methods throw an exception based on ---ACTION ERROR--- and ---DATA ACCESS ERROR--- eategory.
        /// </summary>
        /// <param name="Id">Guid Id</param>
        protected virtual TEntity GetById(TId Id)
        {
            // Find returns null for a missing Id. GetModelById then fails on rowguid and reports a
            // fault.
            if (permission.AllowRead)
            {
                var entity = _DataAccess._Context.Set(typeof(TEntity)).Find(Id) as TEntity;

                return entity;
            }
            else
            {
                throw new FaultException(EnumHelper.ToDescription(ActionResults.PermissionDenied));
            }
        }

        /// <summary>
        /// Returns all the entities of the relative Entity table
        /// This methods throw an exception based on ---ACTION ERROR--- eategory.
        /// </summary>
        protected virtual IQueryable<TEntity> GetAll()
        {
            if (permission.AllowRead)
            {
                return _DataAccess._Context.Set<TEntity>().AsQueryable();
            }
            else
            {
                throw new FaultException(EnumHelper.ToDescription(ActionResults.PermissionDeniedRead));
            }
        }

        /// <summary>
        /// This methods saves the changes in DB
        /// This methods throw an exception based on ---DATA ACCESS ERROR--- eategory.
        /// </summary>
        private int AuditAndSaveChanges()
        {
            try
            {
                // Audit can be switched off by derived managers. Then the save goes straight to
                // the context with no audit record.
                if (Audit)
                {
                    return auditManager.AuditAndSaveChanges();
                }
                return _DataAccess._Context.SaveChanges();
            }
            catch (Exception e)
            {
                Logger.Write(e, user);
                // Save errors leave as a FaultException. Save catches them and turns them into
                // OtherException.
                throw new FaultException(e.Message);
            }
        }

        /// <summary>
        /// Saves one Model in the database, setting the Id to it, according to the object state.
        /// </summary>
        /// <param name="model">The entity Model object</param>
        /// <param name="filter">the expression filter for checking for existing items to prevent duplication</param>
        public virtual ActionResult Save(TModel model, Expression<Func<TEntity, bool>> filter = null)
        {
            ActionResult result = ValidateOnSave(model, filter);
            // Compares with an ActionResults value, relying on a conversion or operator defined by
            // ActionResult.
            if (result != ActionResults.Success)
            {
                return result;
            }
            
            ActionResults dbResult = ActionResults.Success;
            try
            {
                TEntity dbEntity;
                // Any other state, such as Unchanged, saves nothing and returns Success.
                switch (model.EntityState)
                {
                    case System.Data.EntityState.Added:
                        dbEntity = GetEntity(model);
                        dbResult = Create(dbEntity);
                        if (dbResult == ActionResults.Success)
                        {
                            // Id and rowguid are copied back only after a successful insert, where
                            // the database has assigned the key.
                            model.Id = dbEntity.Id;
                            model.rowguid = dbEntity.rowguid;
                        }
                        break;
                    case System.Data.EntityState.Deleted:
                        // Delete and update use Find directly, so they skip the read-permission
                        // check in GetById and rely on delete or write rights only.
                        dbEntity = _DataAccess._Context.Set(typeof(TEntity)).Find(model.Id) as TEntity;
                        if (dbEntity != null)
                        {
                            dbResult = Delete(dbEntity);
                        }
                        else
                        {
                            dbResult = ActionResults.InvalidInput;
                        }
                        break;
                    case System.Data.EntityState.Modified:
                        dbEntity = _DataAccess._Context.Set(typeof(TEntity)).Find(model.Id) as TEntity;
                        if (dbEntity != null)
                        {
                            dbEntity = GetEntity(model, dbEntity);
                            dbResult = Update(dbEntity);
                        }
                        else
                        {
                            dbResult = ActionResults.InvalidInput;
                        }
                        break;
                }
                return new ActionResult(dbResult);
            }
            catch (Exception e)
            {
                Logger.Write(e, user);
                return new ActionResult(ActionResults.OtherException, e.Message);
            }
        }

        /// <summary>
        /// Saves one Model in the database, setting the Id to it, according to the object state, 
        /// returns the object Id as result.
        /// </summary>
        /// <param name="model">The entity Model object</param>
        /// <param name="filter">the expression filter for checking for existing items to prevent duplication</param>
        public virtual ActionResult<TId> SaveAndReturnId(TModel model, Expression<Func<TEntity, bool>> filter = null)
        {
            ActionResult result = Save(model, filter);
            if (result == ActionResults.Success)
            {
                // model.Id was set by Save for inserts. For other states it is the caller's own
                // Id.
                return new ActionResult<TId>(model.Id);
            }
            else
            {
                return new ActionResult<TId>(result.Result, result.Description);
            }
        }

        /// <summary>
        /// Saves one Model in the database, setting the Id to it, according to the object state, 
        /// returns the object Model as result.
        /// </summary>
        /// <param name="model">The entity Model object</param>
        /// <param name="filter">the expression filter for checking for existing items to prevent duplication</param>
        public virtual ActionResult<TModel> SaveAndReturnModel(TModel model, Expression<Func<TEntity, bool>> filter = null)
        {
            ActionResult result = Save(model, filter);
            if (result == ActionResults.Success)
            {
                return new ActionResult<TModel>(model);
            }
            else
            {
                return new ActionResult<TModel>(result.Result, result.Description);
            }
        }

        /// <summary>
        /// Saves a collection of models to the database in one transaction
        /// </summary>
        /// <param name="models">The model List</param>
        public virtual ActionResult SaveMore(List<TModel> models)
        {
            try
            {
                ActionResult result = new ActionResult();
                // Each Save commits to the database, but the ambient transaction scope holds every
                // one of them. They are rolled back unless all succeed.
                using (TransactionScope tran = new TransactionScope())
                {
                    // The loop stops at the first failure and returns that result. Saves that ran
                    // before it are rolled back because Complete is not called. An empty list
                    // returns the default ActionResult and does not call Complete.
                    foreach (var model in models)
                    {
                        // No duplicate filter is passed, so batch saves do no duplicate check.
                        result = Save(model);
                        if (result != ActionResults.Success)
                        {
                            break;
                        }
                    }
                    if (result == ActionResults.Success)
                    {
                        tran.Complete();
                    }
                    return result;
                }
            }
            catch (Exception e)
            {
                Logger.Write(e, user);
                return new ActionResult(ActionResults.OtherException, e.Message);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // disposed is never set true, so a second Dispose disposes the helper again.
            if (!disposed)
            {
                if (disposing)
                {
                    user = null;
                    permission = null;
                    if (dataAccess != null)
                    {
                        dataAccess.Dispose();
                    }
                }
            }
        }
    }
}
