/*
 * Maps user groups between their stored entities and their models and validates them before the
 * shared base manager saves them. GetEntity and GetModel copy the group's name and organization on
 * top of what the base class handles. ValidateOnSave adds a same-name filter for new and changed
 * groups and blocks deleting the session user's own group.
 */
using System;
using System.Linq.Expressions;
using EVLALIX.Core.Library;
using EVLALIX.Core.Library.Security;
using EVLALIX.Core.SystemCore;
using EVLALIX.Library.Enums;
using EVLALIX.Library.Models.Security;
using DbUserGroup = EVLALIX.Core.Library.Security.DbUserGroup;
using UserGroup = EVLALIX.Library.Models.Security.UserGroup;

namespace EVLALIX.Core.Managers.Security
{
    public class UserGroupManager :
        BaseManager<DbUserGroup, Guid, UserGroup, EVLALIXContext>
    {
        #region Конструкторы

        public UserGroupManager(string SessionId):
            base(SessionId)
        {
            
        }

        #endregion

        #region Переопределения

        /// <summary>
        /// A model without an id gets a new Guid written back to it, so the caller sees the id the
        /// entity was created with. An existing entity is updated in place, and a null model
        /// returns the given entity unchanged.
        /// </summary>
        protected override DbUserGroup
          GetEntity(UserGroup model, Core.Library.Security.DbUserGroup entity = null)
        {
            if (model != null)
            {
                if (model.Id == Guid.Empty)
                {
                    model.Id = Guid.NewGuid();
                }
                if (entity == null)
                {
                    entity =
                        new DbUserGroup(model.Id);
                }

                entity.IsDeleted = model.IsDeleted;
                entity.Name = model.Name;
                entity.OrganizationId = model.OrganizationId;
            }
            return entity;
        }

        protected override UserGroup GetModel(DbUserGroup entity)
        {
            UserGroup
                model = null;

            if (entity != null)
            {
                model = base.GetModel(entity);

                model.Name = entity.Name;
                model.OrganizationId = entity.OrganizationId;
                // Only the organization's name is exposed; a group without a loaded organization
                // gets an empty string.
                model.Organization =
                    entity.Organization != null ?
                    entity.Organization.Name : string.Empty;
            }

            return model;
        }

        protected override EVLALIX.Library.SystemModels.ActionResult
            ValidateOnSave(EVLALIX.Library.Models.Security.UserGroup model,
            Expression<Func<EVLALIX.Core.Library.Security.DbUserGroup,
            bool>> filter=null)
        {
            // The extra checks run only when base validation with the caller's filter succeeds;
            // otherwise the last line repeats that same base call.
            if (base.ValidateOnSave(model, filter) == ActionResults.Success)
            {

                switch (model.EntityState)
                {
                    case System.Data.EntityState.Added:

                        // For a new group, the filter matches any group with the same name.
                        filter =
                            s => s.Name == model.Name;

                        break;
                    case System.Data.EntityState.Modified:
                        // For an edited group, the filter matches other groups with the same name,
                        // so a group keeping its own name is not matched.
                        filter =
                            s => s.Id != model.Id && s.Name == model.Name;
                        break;
                    case System.Data.EntityState.Deleted:
                        {
                            //Защита от удаления встроенной группы
                            if (model.Id == _User.GroupId)
                            {
                                return
                                    new EVLALIX.Library.SystemModels.ActionResult(ActionResults.AdminGroupRemoveFailed);
                            }
                        }
                        break;
                }
            }
            // Base validation runs again, now with the name filter built above.
            return base.ValidateOnSave(model, filter) ;
        }

       

        #endregion
    }
}
