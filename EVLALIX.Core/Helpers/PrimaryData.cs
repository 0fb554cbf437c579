/*
 * Seeds and extends the security tables of an Entity Framework context. InsertPrimaryData builds a
 * starting set: protected-object rows, one organization, an administrator role with one permission
 * per protected object, and an administrator user tied to both. InsertUser and InsertBot add users
 * bound to the first organization and role the store returns, and save at once. The
 * InsertProtectedObject overloads only add rows and leave saving to the caller.
 */
using EVLALIX.Core.Library.Security;
using EVLALIX.Core.SystemCore;
using EVLALIX.Library.Enums;
using EVLALIX.Library.SystemModels;
using System;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace EVLALIX.Core.Helpers
{
    public class PrimaryData
    {
        public static void InsertPrimaryData(DbContext context)
        {
            try
            {
                //add protected objects
                context.Set<DbProtectedObject>().Add(new DbProtectedObject(typeof(DbProtectedObject).FullName) { ModelId = typeof(ProtectedObject).FullName, Name = "Защищенный объект", Group = ProtectedObjectGroup.None, IsReadable = true, IsNavigatable = true, IsHidden = true }); //table
                context.Set<DbProtectedObject>().Add(new DbProtectedObject(typeof(Library.Audit.DbSensitiveInformationAudit).FullName) { ModelId = typeof(EVLALIX.Library.Models.Audit.SensitiveInformationAudit).FullName, Name = "Аудит", IsReadable = true, IsNavigatable = true, IsHidden = true }); //table
                context.Set<DbProtectedObject>().Add(new DbProtectedObject(typeof(DbRole).FullName, typeof(EVLALIX.Library.Models.Security.Role).FullName, "Роль", ProtectedObjectGroup.None));
                context.Set<DbProtectedObject>().Add(new DbProtectedObject(typeof(DbRolePermission).FullName, typeof(EVLALIX.Library.Models.Security.RolePermission).FullName, "Разрешения (Роль)", ProtectedObjectGroup.None) { IsHidden = true});
                context.Set<DbProtectedObject>().Add(new DbProtectedObject(typeof(DbOrganization).FullName, typeof(EVLALIX.Library.Models.Security.Organization).FullName, "Организация", ProtectedObjectGroup.None));
                context.Set<DbProtectedObject>().Add(new DbProtectedObject(typeof(DbUserGroup).FullName, typeof(EVLALIX.Library.Models.Security.UserGroup).FullName, "Группа пользователей", ProtectedObjectGroup.None));
                context.Set<DbProtectedObject>().Add(new DbProtectedObject(typeof(DbUser).FullName, typeof(EVLALIX.Library.Models.Security.User).FullName, "Пользователь", ProtectedObjectGroup.None));
                //add organization
                var organization = new DbOrganization(Guid.Parse("11111111-1111-1111-1111-111111111111")) { Name = "Main Company", Type = OrganizationTypes.Proizvoditel, rowguid = Guid.NewGuid(), ChangeDate = DateTime.Now };
                context.Set<DbOrganization>().Add(organization);
                // This save must come before the permission loop: the query there reads from the
                // database, so protected objects only added to the context would not be returned
                // and would get no admin permission.
                context.SaveChanges();
                //add admin role
                var adminRole = new DbRole(Guid.NewGuid()) { Name = "Администратор", IsAdministrator = true };
                context.Set<DbRole>().Add(adminRole);
                context.SaveChanges();
                // Every protected object in the store gets one permission row, including any
                // present before this call, with each Allow flag copied from the matching Is flag.
                foreach (var protectedObject in context.Set<DbProtectedObject>().ToList())
                {
                    var newPermission = new DbRolePermission(Guid.NewGuid())
                    {
                        AllowCreate = protectedObject.IsCreatable,
                        AllowDelete = protectedObject.IsDeletable,
                        AllowNavigate = protectedObject.IsNavigatable,
                        AllowRead = protectedObject.IsReadable,
                        AllowWrite = protectedObject.IsWriteable,
                        RoleId = adminRole.Id,
                        ProtectedObjectId = protectedObject.Id,
                        rowguid = Guid.NewGuid(),
                        ChangeDate = DateTime.Now,
                    };
                    context.Set<DbRolePermission>().Add(newPermission);
                }
                context.SaveChanges();
                //add admin
                var admin = new DbUser(Guid.NewGuid())
                {
                    Name = "Системный Администратор",
                    OrganizationId = organization.Id,
                    RoleId = adminRole.Id,
                    UserName = "admin",
                    rowguid = Guid.NewGuid(),
                    ChangeDate = DateTime.Now,
                    SecurityClassification = 2,
                };
                // The password goes through SetPassword before the user is added, so the row is
                // saved with whatever password state that method stores.
                admin.SetPassword("P@ssw0rd");
                context.Set<DbUser>().Add(admin);
                context.SaveChanges();
            }
            catch (DbEntityValidationException ex)
            {
                // Every validation failure of every entity becomes one "Property: message" line,
                // so the log shows all of them at once before the exception goes back to the
                // caller.
                var errorMessages = ex.EntityValidationErrors.ToList();
                StringBuilder sb = new StringBuilder();
                foreach (var error in errorMessages)
                    foreach (var item in error.ValidationErrors)
                        sb.AppendLine(item.PropertyName + ": " + item.ErrorMessage);
                Logger.Write(sb.ToString(), EventLogEntryType.Error);
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The user gets a generated password that must be changed at first logon; an administrator
        /// hands it on by resetting it. Any failure, including an empty organization or role table,
        /// reaches the caller.
        /// </summary>
        public static void InsertUser(DbContext context, string userName)
        {
            try
            {
                // First has no ordering here, so which organization and role the user gets depends
                // on the order the store returns; the value ResetPassword returns is discarded.
                var organization = context.Set<DbOrganization>().First();
                var role = context.Set<DbRole>().First();
                var user = new DbUser(Guid.NewGuid())
                {
                    Name = userName,
                    OrganizationId = organization.Id,
                    RoleId = role.Id,
                    UserName = userName,
                    rowguid = Guid.NewGuid(),
                    ChangeDate = DateTime.Now,
                    SecurityClassification = 2,
                };
                user.ResetPassword();
                context.Set<DbUser>().Add(user);
                context.SaveChanges();
            }
            catch
            {
                throw;
            }
        }
        public static void InsertUser(DbContext context, DbUser user, string password)
        {
            try
            {
                // Any rowguid or ChangeDate the caller set is overwritten; every other field,
                // including OrganizationId and RoleId, must already be filled by the caller.
                user.rowguid = Guid.NewGuid();
                user.ChangeDate = DateTime.Now;
                user.SetPassword(password);
                context.Set<DbUser>().Add(user);
                context.SaveChanges();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Adds a bot user with SecurityClassification 0 instead of the 2 the other inserts use,
        /// bound to the first organization and role as InsertUser does.
        /// </summary>
        public static string InsertBot(DbContext context, string userName, string name, string password)
        {
            try
            {
                var organization = context.Set<DbOrganization>().First();
                var role = context.Set<DbRole>().First();
                var user = new DbUser(Guid.NewGuid())
                {
                    Name = name,
                    OrganizationId = organization.Id,
                    RoleId = role.Id,
                    UserName = userName,
                    rowguid = Guid.NewGuid(),
                    ChangeDate = DateTime.Now,
                    SecurityClassification = 0,
                    IsBot = true,
                };
                // The string ResetPassword returns is the method's result; it is taken before the
                // save, and nothing here stores or logs it elsewhere.
                string result = user.ResetPassword();
                context.Set<DbUser>().Add(user);
                context.SaveChanges();
                return result;
            }
            catch
            {
                throw;
            }
        }
        public static void SetDefaultPassword(DbUser user)
        {
        }
        /// <summary>
        /// None of the InsertProtectedObject overloads call SaveChanges, so the rows exist only in
        /// the context until the caller saves.
        /// </summary>
        public static void InsertProtectedObject(DbContext context, DbProtectedObject protectedObject)
        {
            context.Set<DbProtectedObject>().Add(protectedObject);
        }
        public static void InsertProtectedObject(DbContext context, Type dbType, Type modelType, string name, ProtectedObjectGroup group)
        {
            // Passing null for either type throws a NullReferenceException when FullName is read.
            context.Set<DbProtectedObject>().Add(new DbProtectedObject(dbType.FullName, modelType.FullName, name, group));
        }

        public static void InsertProtectedObject(DbContext context, Type enumType, ProtectedObjectGroup group)
        {
            // A type that is not an enum makes GetValues throw ArgumentException; an enum with no
            // members adds nothing.
            var items = Enum.GetValues(enumType);
            foreach (Enum item in items)
            {
                // The member name serves as both identifier fields, and GetEnumDescription
                // supplies the display name.
                context.Set<DbProtectedObject>().Add(new DbProtectedObject(item.ToString(), item.ToString(), item.GetEnumDescription(), group));
            }
        }
    }
}
