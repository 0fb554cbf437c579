/*
 * Maps Role models to DbRole rows, including the role's permission collection. A newly added role
 * is first given a permission for every hidden protected object, taken from that object's
 * capability flags. The permission changes the model carries (Added, Deleted, Modified) are then
 * applied. GetModel shows only permissions on visible objects. It also appends an all-denied
 * placeholder marked Added for each visible object the role has no permission for. When saved,
 * those placeholders come back through GetEntity's Added branch, which checks for an existing
 * permission by protected-object id. Save and ValidateOnSave add a name-uniqueness filter and
 * extra rules for deleting a role.
 */
using EVLALIX.Core.Library;
using EVLALIX.Core.Library.Security;
using EVLALIX.Core.SystemCore;
using EVLALIX.Library.Enums;
using EVLALIX.Library.SystemModels;
using EVLALIX.Library.Models.Security;
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace EVLALIX.Core.Managers.Security
{
    public class RoleManager : BaseManager<DbRole, Guid, Role, EVLALIXContext>
    {
        public RoleManager(string SessionId) : base(SessionId)
        {
        }

        #region Transforms
        /// <summary>
        /// Assigns a fresh id to a role whose id is empty, changing the passed model as well, so
        /// the caller sees the generated id.
        /// </summary>
        protected override DbRole GetEntity(Role role, DbRole dbRole = null)
        {
            if (role != null)
            {
                if (role.Id == Guid.Empty)
                    role.Id = Guid.NewGuid();
                if (dbRole == null)
                    dbRole = new DbRole(role.Id);
                dbRole.IsDeleted = role.IsDeleted;
                dbRole.Name = role.Name;

                // Hidden objects are never sent in a role model, so their permissions are created
                // here, only when the role is added, with each flag matching what the object
                // allows.
                if (role.EntityState == EntityState.Added)
                {
                    foreach (var item in _DataAccess._Context.Set<DbProtectedObject>().Where(w => w.IsHidden == true).ToList())
                    {
                        var permission = new DbRolePermission(Guid.NewGuid()) { ProtectedObjectId = item.Id };
                        permission.rowguid = Guid.NewGuid();
                        permission.AllowCreate = item.IsCreatable;
                        permission.AllowRead = item.IsReadable;
                        permission.AllowWrite = item.IsWriteable;
                        permission.AllowDelete = item.IsDeletable;
                        permission.AllowNavigate = item.IsNavigatable;

                        dbRole.Permissions.Add(permission);
                    }
                }

                // A null permission list leaves the role's permissions as they are. Any other
                // entity state on a permission is ignored.
                if (role.Permissions != null)
                    foreach (var permission in role.Permissions)
                        switch (permission.EntityState)
                        {
                            case EntityState.Added:
                                //Validate if the permission exist because the interface add permissions of all available models, so the permission may exist on add
                                //Search by ProtectedObject Id because the permission Id can be the new ID create on interface
                                var exist = dbRole.Permissions.FirstOrDefault(f => f.ProtectedObject != null && f.ProtectedObject.Id == permission.ProtectedObject.Id);
                                if (exist == null)
                                {
                                    exist = new DbRolePermission(Guid.NewGuid()) { ProtectedObjectId = permission.ProtectedObject.Id };
                                    exist.rowguid = Guid.NewGuid();
                                    exist.IsDeleted = permission.IsDeleted;
                                    exist.AllowCreate = permission.AllowCreate;
                                    exist.AllowRead = permission.AllowRead;
                                    exist.AllowWrite = permission.AllowWrite;
                                    exist.AllowDelete = permission.AllowDelete;
                                    exist.AllowNavigate = permission.AllowNavigate;

                                    dbRole.Permissions.Add(exist);
                                }
                                break;
                            // Matches on the permission's own id. An id that is not in the
                            // collection is silently ignored.
                            case EntityState.Deleted:
                                var delete = dbRole.Permissions.FirstOrDefault(f => f.Id == permission.Id);
                                if (delete != null) dbRole.Permissions.Remove(delete);
                                break;
                            // Updates in place and stamps ChangeDate with local time. As with
                            // deletes, an unmatched id changes nothing.
                            case EntityState.Modified:
                                var edit = dbRole.Permissions.FirstOrDefault(f => f.Id == permission.Id);
                                if (edit != null)
                                {
                                    edit.ChangeDate = DateTime.Now;
                                    edit.IsDeleted = permission.IsDeleted;
                                    edit.AllowCreate = permission.AllowCreate;
                                    edit.AllowRead = permission.AllowRead;
                                    edit.AllowWrite = permission.AllowWrite;
                                    edit.AllowDelete = permission.AllowDelete;
                                    edit.AllowNavigate = permission.AllowNavigate;
                                }
                                break;
                        }
            }
            return dbRole;
        }

        protected override Role GetModel(DbRole dbRole)
        {
            Role role = null;
            if (dbRole != null)
            {
                role = base.GetModel(dbRole);
                role.Name = dbRole.Name;

                // The collection is materialized before filtering, and the filter reads
                // ProtectedObject.IsHidden, so it relies on each permission's protected object
                // being loaded.
                role.Permissions = dbRole.Permissions.ToList().Where(w => w.ProtectedObject.IsHidden == false).Select(permission => new RolePermission
                {
                    Id = permission.Id,
                    IsDeleted = permission.IsDeleted,
                    ProtectedObject = ProtectedObjectManager.Transform(permission.ProtectedObject),
                    AllowCreate = permission.AllowCreate,
                    AllowRead = permission.AllowRead,
                    AllowWrite = permission.AllowWrite,
                    AllowDelete = permission.AllowDelete,
                    AllowNavigate = permission.AllowNavigate
                }).ToList();

                // Ids are taken from all permissions, hidden ones included. For example, a role
                // holding A and hidden H, with visible objects A and B, gets A plus an Added
                // placeholder for B with every flag false.
                var protectedObjectIds = dbRole.Permissions.Select(s => s.ProtectedObjectId).ToList();
                // Hidden objects are left out here too.
                foreach (var item in _DataAccess._Context.Set<DbProtectedObject>().Where(p => protectedObjectIds.Contains(p.Id) == false && p.IsHidden == false).ToList())
                    role.Permissions.Add(new RolePermission
                    {
                        Id = Guid.NewGuid(),
                        EntityState = EntityState.Added,
                        ProtectedObject = ProtectedObjectManager.Transform(item),
                        AllowCreate = false,
                        AllowRead = false,
                        AllowWrite = false,
                        AllowDelete = false,
                        AllowNavigate = false
                    });
            }
            return role;
        }
        #endregion

        /// <summary>
        /// The base check runs first. Only when it succeeds and no filter was given does this build
        /// a duplicate-name filter, and then it validates through the base a second time with that
        /// filter.
        /// </summary>
        protected override ActionResult ValidateOnSave(Role model, Expression<Func<DbRole, bool>> filter = null)
        {
            if (base.ValidateOnSave(model, filter) == ActionResults.Success && filter == null)
                switch (model.EntityState)
                {
                    case EntityState.Added:
                        // An added role clashes with any existing role of the same name.
                        filter = s => s.Name == model.Name;
                        break;
                    case EntityState.Modified:
                        // Excluding the role's own id lets an edit keep its current name.
                        filter = s => s.Id != model.Id && s.Name == model.Name;
                        break;
                    case EntityState.Deleted:
                        // A role can be deleted only if it exists, is not an administrator role,
                        // and is not the current user's role.
                        var role = GetById(model.Id);
                        if (role == null) return new ActionResult(ActionResults.Error_RoleManager_RecordNotExist);
                        if (role.IsAdministrator == true) return new ActionResult(ActionResults.Error_RoleManager_DeleteAdministrator);

                        // Deleting your own role returns the same error code as deleting an
                        // administrator role.
                        if (model.Id == _User.RoleId) return new ActionResult(ActionResults.Error_RoleManager_DeleteAdministrator);
                        break;
                }
            return base.ValidateOnSave(model, filter);
        }

        /// <summary>
        /// For Added and Modified, any filter the caller passes is replaced by a name check. For
        /// example, adding "Sales" fails to match only if no role is already named "Sales". Deleted
        /// and other states keep the caller's filter.
        /// </summary>
        public override ActionResult Save(Role model, Expression<Func<DbRole, bool>> filter = null)
        {
            switch (model.EntityState)
            {
                case EntityState.Added:
                    filter = f => f.Name == model.Name;
                    break;
                case EntityState.Modified:
                    filter = f => f.Id != model.Id && f.Name == model.Name;
                    break;
                case EntityState.Deleted:
                    break;
                default:
                    break;
            }
            return base.Save(model, filter);
        }
    }
}
