/*
 * Manages users on top of BaseManager, converting between the User model and the DbUser entity. It
 * adds duplicate-name checks and self-delete protection on save, handles passwords, and logs users
 * in by user name and password or by the IPAddress value. The static GetModel(Guid) reads a user
 * with the role's active permissions from a new context. It records the result in a static cache,
 * together with a checksum built from change times that GetCheckSum also computes for any stored
 * user.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using EVLALIX.Core.Library;
using EVLALIX.Core.Library.Security;
using EVLALIX.Core.SystemCore;
using EVLALIX.Library.Enums;
using EVLALIX.Library.Models.Security;
using EVLALIX.Library.SystemModels;

#endregion

namespace EVLALIX.Core.Managers.Security
{
    /// <summary>
    ///     Менеджер пользователей
    /// </summary>
    public class UserManager : BaseManager<DbUser, Guid, User, EVLALIXContext>
    {
        #region Constructors

        public UserManager(string SessionId)
            : base(SessionId)
        {
        }

        #endregion

        #region Handling

        /// <summary>
        ///     Возвращает доменную сущность
        /// </summary>
        /// <param name="user"></param>
        /// <param name="dbUser"></param>
        /// <returns></returns>
        protected override DbUser GetEntity(User user, DbUser dbUser = null)
        {
            if (user != null)
            {
                // A model without an Id gets a new Guid, written back into the caller's model, so
                // model and entity share the key after the call.
                if (user.Id == Guid.Empty)
                    user.Id = Guid.NewGuid();

                if (dbUser == null)
                {
                    // UserName is copied only when a new entity is created, so an existing user's
                    // login name is not changed here. Passwords are not touched either.
                    dbUser = new DbUser(user.Id) { UserName = user.UserName };
                }

                dbUser.IsDeleted = user.IsDeleted;
                dbUser.Name = user.Name;
                dbUser.RoleId = user.RoleId;
                dbUser.GroupId = user.GroupId;
                dbUser.OrganizationId = user.OrganizationId;
                dbUser.SecurityClassification = user.SecurityClassification;
                dbUser.IsBot = user.IsBot;
                dbUser.IPAddress = user.IPAddress;
            }
            return dbUser;
        }

        #endregion

        /// <summary>
        ///     Возвращает модель пользователя по сущности
        /// </summary>
        /// <param name="dbUser"></param>
        /// <returns></returns>
        protected override User GetModel(DbUser dbUser)
        {
            User model = null;
            if (dbUser != null)
            {
                // base.GetModel fills the common fields and the rest come from the entity. The
                // Role, Organization and Group names are empty strings when their navigation is
                // null, and Permissions are left to GetModelById.
                model = base.GetModel(dbUser);
                model.Name = dbUser.Name;
                model.UserName = dbUser.UserName;
                model.ChangePasswordOnFirstLogon = dbUser.ChangePasswordOnFirstLogon;
                model.LastPasswordChangeTime = dbUser.LastPasswordChangeTime;
                model.RoleId = dbUser.RoleId;
                model.Role = dbUser.Role != null ? dbUser.Role.Name : string.Empty;
                model.IsAdministrator = dbUser.Role != null && dbUser.Role.IsAdministrator;
                model.IsBot = dbUser.IsBot;
                model.OrganizationId = dbUser.OrganizationId;
                model.Organization = dbUser.Organization != null ? dbUser.Organization.Name : string.Empty;
                model.GroupId = dbUser.GroupId;
                model.Group = dbUser.Group != null ? dbUser.Group.Name : string.Empty;
                model.SecurityClassification = dbUser.SecurityClassification;
                model.IPAddress = dbUser.IPAddress;
            }
            return model;
        }

        protected override ActionResult ValidateOnSave(User model, System.Linq.Expressions.Expression<Func<DbUser, bool>> filter = null)
        {
            // The base check runs first with the caller's filter. Only when it succeeds and no
            // filter was given is a state-specific filter built and the base check run again with
            // it.
            if (base.ValidateOnSave(model, filter) == ActionResults.Success && filter == null)
            {
                switch (model.EntityState)
                {
                    case EntityState.Added:
                        // Matches any stored user with the same Name or the same UserName. For
                        // example, adding UserName "admin2" matches an existing "admin2" even when
                        // the Names differ.
                        filter = s => s.Name == model.Name || s.UserName == model.UserName;
                        break;
                    case EntityState.Modified:
                        // The user itself is excluded by Id, so saving unchanged names does not
                        // match its own row.
                        filter = s => s.Id != model.Id && (s.Name == model.Name || s.UserName == model.UserName);
                        break;
                    case EntityState.Deleted:
                        // Deleting the session user's own Id returns AccessDenied without the
                        // second base check.
                        if (model.Id == _User.Id)
                        {
                            return new ActionResult(ActionResults.AccessDenied);
                        }
                        break;
                }
            }
            // When the first check failed or a filter was supplied, this repeats it with the same
            // arguments. For Deleted and any other state, the filter stays null.
            return base.ValidateOnSave(model, filter);
        }

        #region Cache

        /// <summary>
        ///     Модели пользователей, прочитанные методом GetModel(Guid)
        /// </summary>
        public static readonly Dictionary<Guid, User> CachedModels = new Dictionary<Guid, User>();

        /// <summary>
        ///     Кэш заполнен хотя бы одной моделью
        /// </summary>
        public static bool IsCacheValidated { get; private set; }

        /// <summary>
        ///     Контрольная сумма последней закэшированной модели
        /// </summary>
        public static long CacheCheckSum { get; private set; }

        /// <summary>
        ///     Контрольная сумма пользователя, его роли и разрешений роли: меняется при сохранении любого из них
        /// </summary>
        public static long GetCheckSum(Guid Id)
        {
            using (var context = new DataAccessHelper<EVLALIXContext>()._Context)
            {
                // A missing Id yields 0 from the overload below. Role and Permissions are read
                // while this context is still open.
                return GetCheckSum(context.Set<DbUser>().SingleOrDefault(s => s.Id == Id));
            }
        }

        private static long GetCheckSum(DbUser dbUser)
        {
            if (dbUser == null)
                return 0;
            // This is the sum of the user's, the role's and each permission's ChangeDate ticks,
            // plus 1 per deleted permission. For example, user 100, role 20, and permissions 5 and
            // 7 with the second deleted give 100 + 20 + 5 + 7 + 1 = 133. With real tick values,
            // about fifteen terms exceed long.MaxValue, and unchecked addition then wraps.
            long sum = dbUser.ChangeDate.Ticks;
            if (dbUser.Role != null)
            {
                sum += dbUser.Role.ChangeDate.Ticks;
                foreach (var permission in dbUser.Role.Permissions)
                    sum += permission.ChangeDate.Ticks + (permission.IsDeleted ? 1 : 0);
            }
            return sum;
        }

        #endregion

        /// <summary>
        ///     Возвращает объект <see cref="User"/>
        /// </summary>
        /// <param name="Id">Идентификатор пользователя</param>
        /// <returns></returns>
        public static new User GetModel(Guid Id)
        {
            User model = null;
            using (var context = new DataAccessHelper<EVLALIXContext>()._Context)
            {
                // Being static, this runs without a manager instance or session. It fills the
                // model field by field rather than through GetModel(DbUser).
                var dbUser = context.Set<DbUser>().SingleOrDefault(s => s.Id == Id);
                if (dbUser != null)
                {
                    model = new User();
                    model.Id = dbUser.Id;
                    model.IsDeleted = dbUser.IsDeleted;
                    model.rowguid = dbUser.rowguid;
                    model.Name = dbUser.Name;
                    model.UserName = dbUser.UserName;
                    model.ChangePasswordOnFirstLogon = dbUser.ChangePasswordOnFirstLogon;
                    model.LastPasswordChangeTime = dbUser.LastPasswordChangeTime;
                    model.OrganizationId = dbUser.OrganizationId;
                    model.Organization = dbUser.Organization != null ? dbUser.Organization.Name : string.Empty;

                    model.GroupId = dbUser.GroupId;
                    model.Group = dbUser.Group != null ? dbUser.Group.Name : string.Empty;
                    model.RoleId = dbUser.RoleId;
                    model.Role = dbUser.Role != null ? dbUser.Role.Name : string.Empty;
                    model.IsAdministrator = dbUser.Role != null && dbUser.Role.IsAdministrator;

                    model.IsBot = dbUser.IsBot;
                    model.SecurityClassification = dbUser.SecurityClassification;
                    model.IPAddress = dbUser.IPAddress;

                    // Permissions is always a list, empty when the user has no role. Soft-deleted
                    // permissions are left out, although GetCheckSum counts them.
                    model.Permissions = new List<RolePermission>();
                    if (dbUser.Role != null)
                    foreach (var rolePermission in dbUser.Role.Permissions.Where(w => !w.IsDeleted).ToList())
                    {
                        model.Permissions.Add(new RolePermission
                        {
                            Id = rolePermission.Id,
                            ProtectedObject = ProtectedObjectManager.Transform(rolePermission.ProtectedObject),
                            AllowCreate = rolePermission.AllowCreate,
                            AllowDelete = rolePermission.AllowDelete,
                            AllowNavigate = rolePermission.AllowNavigate,
                            AllowRead = rolePermission.AllowRead,
                            AllowWrite = rolePermission.AllowWrite
                        });
                    }
                    // The cache is written only when a user is found. The entry for this Id is
                    // overwritten, and CacheCheckSum becomes this user's checksum, whichever user
                    // was cached before.
                    CachedModels[Id] = model;
                    CacheCheckSum = GetCheckSum(dbUser);
                    IsCacheValidated = true;
                }
            }
            return model;
        }

        /// <summary>
        ///     Возвращает объект <see cref="User"/>
        /// </summary>
        /// <param name="Id">Идентификатор пользователя</param>
        /// <returns></returns>
        public override User GetModelById(Guid Id)
        {
            var dbUser = GetById(Id);
            if (dbUser != null)
            {
                // Permissions come from RoleManager's model for the user's RoleId, built with this
                // manager's session, not from the entity's Role navigation.
                var model = GetModel(dbUser);

                model.Permissions = new List<RolePermission>();
                var roleManager = new RoleManager(SessionId);
                model.Permissions.AddRange(roleManager.GetModelById(dbUser.RoleId).Permissions);

                return model;
            }
            return base.GetModelById(Id);
        }

        /// <summary>
        ///     Меняет текущий пароль пользователя
        /// </summary>
        /// <param name="newPassword">Новый пароль</param>
        /// <returns></returns>
        public ActionResults ChangeMyPassword(string newPassword)
        {
            // Works on the session's own user. A missing user is reported before the password is
            // checked, so a blank password for a missing user gives EntityNotFound.
            var dbUser = GetById(_User.Id);
            if (dbUser != null)
            {
                if (string.IsNullOrWhiteSpace(newPassword))
                    return ActionResults.PasswordEmpty;
                // SetPassword only changes the entity in memory; the caller gets Update's result.
                dbUser.SetPassword(newPassword);
                return Update(dbUser);
            }
            return ActionResults.EntityNotFound;
        }

        /// <summary>
        ///     Сбрасывает текущий пароль пользователя
        /// </summary>
        /// <returns></returns>
        public string ResetPassword(Guid Id)
        {
            var dbUser = GetById(Id);
            if (dbUser != null)
            {
                if (Permission.AllowWrite)
                {
                    // Requires write permission. The entity keeps only the hash, the plain
                    // password is returned, and ChangePasswordOnFirstLogon is set.
                    var passwordReset = dbUser.ResetPassword();
                    Update(dbUser);
                    return passwordReset;
                }
                throw new FaultException(ActionResults.AccessDenied.ToDescription());
            }
            throw new FaultException(ActionResults.EntityNotFound.ToDescription());
        }

        /// <summary>
        ///     Меняет пароль пользователя
        /// </summary>
        /// <param name="userId">Идентификатор пользователя</param>
        /// <param name="newPassword">Новый пароль</param>
        /// <returns></returns>
        public void ChangePassword(Guid userId, string newPassword)
        {
            var dbUser = GetById(userId);
            if (dbUser != null)
            {
                // The checks run in order: the user exists, the password is not blank, then write
                // permission. A blank password throws a plain Exception rather than a
                // FaultException.
                if (string.IsNullOrWhiteSpace(newPassword))
                    throw new Exception("Пустой пароль");
                if (Permission.AllowWrite)
                {
                    dbUser.SetPassword(newPassword);
                    Update(dbUser);
                    return;
                }
                throw new FaultException(ActionResults.AccessDenied.ToDescription());
            }
            throw new FaultException(ActionResults.EntityNotFound.ToDescription());
        }

        public ActionResult<User> GetModel(string userName, string password)
        {
            // A null or empty user name or password is treated like a failed login.
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
                return new ActionResult<User>(ActionResults.EntityNotFound);

            using (var context = new DataAccessHelper<EVLALIXContext>()._Context)
            {
                var dbUser = context.Set<DbUser>().Where(user => user.UserName == userName).SingleOrDefault();
                // An unknown user name and a wrong password give the same EntityNotFound. Only
                // after the password matches is a soft-deleted user reported as EntityDeleted.
                if (dbUser == null || !dbUser.ComparePassword(password)) return new ActionResult<User>(ActionResults.EntityNotFound);
                return !dbUser.IsDeleted ? new ActionResult<User>(GetModel(dbUser)) : new ActionResult<User>(ActionResults.EntityDeleted);
            }
        }

        public User GetModel(string pin)
        {
            // The pin must match IPAddress exactly. An empty pin, no match or a soft-deleted user
            // give null, and SingleOrDefault throws if several users share the value.
            if (string.IsNullOrEmpty(pin)) return null;

            using (var context = new DataAccessHelper<EVLALIXContext>()._Context)
            {
                var dbUser = context.Set<DbUser>().Where(user => user.IPAddress == pin).SingleOrDefault();
                if (dbUser == null || dbUser.IsDeleted) return null;
                // Reloads through the static GetModel(Guid) in its own context, so the result
                // holds active permissions and also refreshes CachedModels and CacheCheckSum.
                return GetModel(dbUser.Id);
            }
        }
    }
}
