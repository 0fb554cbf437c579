/*
 * Reads and writes role permissions and user PIN codes, opening a fresh CafeContext for each call.
 * A permission is keyed by the enum constant's name, which also serves as the protected object's
 * id, so reading and writing agree only while those names stay the same. The PIN is kept in the
 * user's IPAddress field.
 */
using Evlalix.Cafe.Core.Library;
using EVLALIX.Core.Library.Security;
using EVLALIX.Library.Enums;
using System;
using System.Linq;

namespace Evlalix.Cafe.Core.BusinessLogic
{
    public class SecurityManager
    {
        public static bool GetRolePermissionAccess(RolePermissions permission, Guid roleId)
        {
            try
            {
                using var context = new CafeContext();
                var role = context.Set<DbRole>().FirstOrDefault(f => f.Id == roleId);
                // An unknown role and a missing permission row both read as no access, and only
                // AllowWrite decides the answer.
                if (role == null)
                    return false;

                var protectedObjectName = Enum.GetName(typeof(RolePermissions), permission);

                var rp = context.Set<DbRolePermission>().FirstOrDefault(f => f.RoleId == role.Id && f.ProtectedObjectId == protectedObjectName);

                if (rp == null)
                    return false;

                return rp.AllowWrite;
            }
            catch (Exception)
            {

                throw;
            }
        }

        public static void SetPermissionToRole(RolePermissions permission, Guid roleId, bool allow)
        {
            try
            {
                using var context = new CafeContext();
                var role = context.Set<DbRole>().FirstOrDefault(f => f.Id == roleId);
                // An unknown role is ignored without raising an error.
                if (role == null)
                    return;

                var protectedObjectName = Enum.GetName(typeof(RolePermissions), permission);

                var rp = context.Set<DbRolePermission>().
                    FirstOrDefault(f => f.RoleId == role.Id && f.ProtectedObjectId == protectedObjectName);

                // When no row exists, the protected object is created first if missing, with
                // Undefine as its group, and the new row gets all five flags set to allow. An
                // existing row has only AllowWrite changed. The single SaveChanges stores the
                // object and the row together.
                if (rp == null)
                {
                    var po = context.Set<DbProtectedObject>().FirstOrDefault(f =>
                    f.Id == protectedObjectName);
                    if (po == null)
                    {
                        po = new DbProtectedObject(protectedObjectName, protectedObjectName,
                            permission.ToDescription(),
                            EVLALIX.Library.Enums.ProtectedObjectGroup.Undefine);
                        context.Set<DbProtectedObject>().Add(po);
                    }

                    rp = new DbRolePermission(Guid.NewGuid())
                    {
                        ProtectedObjectId = protectedObjectName,
                        AllowCreate = allow,
                        AllowRead = allow,
                        AllowWrite = allow,
                        AllowDelete = allow,
                        AllowNavigate = allow,
                        RoleId = roleId
                    };
                    context.Set<DbRolePermission>().Add(rp);
                }
                rp.AllowWrite = allow;

                context.SaveChanges();
            }
            catch (Exception)
            {

                throw;
            }
        }

        public static void SetPIN(Guid userId, String PIN)
        {
            try
            {
                using (CafeContext context = new CafeContext())
                {
                    // The uniqueness check skips the user being updated, so setting the same PIN
                    // again passes. A PIN held by anyone else throws before the user is even
                    // looked up.
                    var existUser = context.Set<DbUser>().Where(u => u.Id != userId && u.IPAddress == PIN).FirstOrDefault();
                    if (existUser != null)
                    {
                        throw new Exception("PIN-код используется другим пользователем.");
                    }
                    var user = context.Set<DbUser>().Where(u => u.Id == userId).FirstOrDefault();
                    if (user == null)
                    {
                        throw new Exception("User not found");
                    }
                    user.IPAddress = PIN;
                    context.SaveChanges();
                }

            }
            catch (Exception)
            {

                throw;
            }
        }
    }
}
