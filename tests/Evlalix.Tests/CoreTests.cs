/*
 * Runs the server-side framework against a real database through its managers and StateManager. It
 * checks creation and seeding; sign-in by password, PIN and address list with one session per
 * user; and role permissions across the organization, group, role, protected-object and user
 * managers. It also checks auditing of saves with paged history, soft delete that toggles, and
 * all-or-nothing batch saves. Each test first calls TestDb.NewCore to start from a freshly seeded
 * database, then signs in for a session string that every manager takes in its constructor.
 * Sign-ins go through static StateManager calls, and the "Database" collection keeps these tests
 * from running in parallel with each other.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using EVLALIX.Core.Library;
using EVLALIX.Core.Library.Audit;
using EVLALIX.Core.Helpers;
using EVLALIX.Core.Library.Security;
using EVLALIX.Core.Managers.Security;
using EVLALIX.Core.SystemCore;
using EVLALIX.Library.Enums;
using EVLALIX.Library.Models.Security;
using EVLALIX.Library.SystemModels;
using Xunit;

namespace Evlalix.Tests
{
    /// <summary>The framework's jobs (EVLALIX.Core) through its managers, each on its own database file.</summary>
    [Collection("Database")]
    public class CoreTests
    {
        /// <summary>
        /// The organization id the seed gives the main company; the seeded admin is checked against
        /// it.
        /// </summary>
        private static readonly Guid MainCompany = Guid.Parse("11111111-1111-1111-1111-111111111111");

        /// <summary>
        /// Saves a user through UserManager under the given session and fails the test unless the
        /// save succeeds. The pin argument goes into IPAddress, which holds either a PIN or an
        /// address list, as the waiter and cashier cases show.
        /// </summary>
        private static User NewUser(string session, string userName, Guid roleId, string pin = null)
        {
            var user = new User { Name = userName + " name", UserName = userName, RoleId = roleId, OrganizationId = MainCompany, IPAddress = pin, EntityState = EntityState.Added };
            using (var users = new UserManager(session))
                Assert.Equal(ActionResults.Success, users.Save(user).Result);
            return user;
        }

        private static Guid AdminRole()
        {
            // Single() relies on the seed having exactly one administrator role.
            using (var context = new EVLALIXContext())
                return context.Set<DbRole>().Single(r => r.IsAdministrator).Id;
        }

        [Fact]
        public void NewDatabaseIsCreatedAndSeeded()
        {
            TestDb.NewCore();
            using (var context = new EVLALIXContext())
            {
                Assert.True(context.Database.Exists());
                // The seed creates 7 protected objects, and the admin role gets a permission for
                // each one.
                Assert.Equal(7, context.Set<DbProtectedObject>().Count());
                // Include loads the role and its permissions in the same query; Single() confirms
                // the admin is the only seeded user.
                var admin = context.Set<DbUser>().Include("Role.Permissions").Single();
                Assert.Equal("admin", admin.UserName);
                Assert.Equal(MainCompany, admin.OrganizationId);
                Assert.True(admin.Role.IsAdministrator);
                Assert.Equal(7, admin.Role.Permissions.Count);
            }
            // A second start finds the database and leaves it as it is; the helper reads on after it.
            var helper = new DataAccessHelper<EVLALIXContext>();
            helper.CreateDataBaseIfNotExist();
            // The second creation call added no users: the helper's context still sees exactly
            // one.
            Assert.Single(helper._Context.Set<DbUser>());
            // A user added by name gets no fixed password.
            using (var context = new EVLALIXContext())
                PrimaryData.InsertUser(context, "cook");
            // With no password set, signing in as the added user fails with a FaultException.
            Assert.Throws<FaultException>(() => TestDb.SignIn("cook"));
        }

        [Fact]
        public void SignInByPasswordAndPinOneSessionPerUserAndSignOut()
        {
            TestDb.NewCore();
            var first = TestDb.SignIn();
            Assert.True(StateManager.IsValidSessionId(first));
            Assert.Throws<FaultException>(() => StateManager.Authentication("admin", "wrong", Guid.NewGuid().ToString()));
            Assert.Throws<FaultException>(() => StateManager.Authentication("admin", "", Guid.NewGuid().ToString()));
            Assert.Throws<FaultException>(() => StateManager.Authentication("admin", "P@ssw0rd", ""));
            // A wrong password, an empty password, an empty session id and an empty PIN are each
            // refused with a FaultException.
            Assert.Throws<FaultException>(() => StateManager.AuthenticationWithPIN("", Guid.NewGuid().ToString()));
            // IsValidUser checks credentials alone, without creating a session.
            Assert.True(StateManager.IsValidUser("admin", "P@ssw0rd"));
            Assert.False(StateManager.IsValidUser("admin", "wrong"));

            // A second sign-in of the same user ends the first session.
            var second = TestDb.SignIn();
            Assert.False(StateManager.IsValidSessionId(first));
            // Authenticating again under the live session id is refused.
            Assert.Throws<FaultException>(() => StateManager.Authentication("admin", "P@ssw0rd", second));

            NewUser(second, "waiter", AdminRole(), pin: "4321");
            var bySession = Guid.NewGuid().ToString();
            // The PIN stored in IPAddress signs the waiter in under a new session id.
            Assert.Equal("waiter", StateManager.AuthenticationWithPIN("4321", bySession).UserName);
            Assert.Throws<FaultException>(() => StateManager.AuthenticationWithPIN("0000", Guid.NewGuid().ToString()));
            var online = StateManager.OnlineUsers().Select(u => u.UserName).ToList();
            Assert.Contains("admin", online);
            Assert.Contains("waiter", online);

            StateManager.ClientLeave(bySession);
            Assert.False(StateManager.IsValidSessionId(bySession));
            // ClientLeave ends the session and takes its user off the online list.
            Assert.DoesNotContain("waiter", StateManager.OnlineUsers().Select(u => u.UserName));
            StateManager.ClientLeave(second);

            // An address list admits its own addresses only.
            var fixedIp = NewUser(TestDb.SignIn(), "cashier", AdminRole(), pin: "10.0.0.12; 10.0.0.13");
            using (var users = new UserManager(TestDb.SignIn()))
                users.ChangePassword(fixedIp.Id, "pass");
            Assert.Equal("cashier", StateManager.Authentication("cashier", "pass", Guid.NewGuid().ToString(), "10.0.0.13").UserName);
            // An address in the list is admitted; one outside it is refused even with the right
            // password.
            Assert.Throws<FaultException>(() => StateManager.Authentication("cashier", "pass", Guid.NewGuid().ToString(), "10.0.0.1"));
        }

        [Fact]
        public void SecurityAdminManagesOrganizationsGroupsRolesAndUsers()
        {
            TestDb.NewCore();
            using (var context = new EVLALIXContext())
            {
                // The administrator may change protected objects here.
                var objectsPermission = context.Set<DbRolePermission>().Single(p => p.ProtectedObjectId == typeof(DbProtectedObject).FullName);
                objectsPermission.AllowWrite = true;
                // The permission row is edited directly in the database, with ChangeDate stamped
                // alongside the new AllowWrite.
                objectsPermission.ChangeDate = DateTime.Now;
                context.SaveChanges();
            }
            var admin = TestDb.SignIn();

            var organization = new Organization { Name = "Branch", EntityState = EntityState.Added };
            using (var organizations = new OrganizationManager(admin))
            {
                Assert.Equal(ActionResults.Success, organizations.Save(organization).Result);
                // A second organization with the same name is rejected as a duplicate instead of
                // being saved.
                Assert.Equal(ActionResults.DuplicateItem, organizations.Save(new Organization { Name = "Branch", EntityState = EntityState.Added }).Result);
                // A failed read tells its cause, not the server's stack.
                Assert.DoesNotContain(" at ", Assert.Throws<FaultException>(() => organizations.GetModelById(Guid.NewGuid())).Message);
            }
            var group = new UserGroup { Name = "Hall", OrganizationId = organization.Id, EntityState = EntityState.Added };
            using (var groups = new UserGroupManager(admin))
                Assert.Equal(ActionResults.Success, groups.Save(group).Result);

            // A role that may only read organizations.
            var role = new Role { Name = "Reader", EntityState = EntityState.Added, Permissions = new List<RolePermission>
            {
                new RolePermission { EntityState = EntityState.Added, AllowRead = true, ProtectedObject = new ProtectedObject { Id = typeof(DbOrganization).FullName } }
            } };
            using (var roles = new RoleManager(admin))
                Assert.Equal(ActionResults.Success, roles.Save(role).Result);
            using (var roles = new RoleManager(admin))
            {
                // The stored role keeps AllowRead for organizations and leaves the other rights
                // off, as saved.
                var stored = roles.GetModelById(role.Id).Permissions.Single(p => p.ProtectedObject.Id == typeof(DbOrganization).FullName);
                Assert.True(stored.AllowRead);
                Assert.False(stored.AllowCreate);
            }
            using (var objects = new ProtectedObjectManager(admin))
            {
                Assert.Equal(4, objects.GetModelsList().Count); // hidden ones are left out
                // Protected objects are keyed by the full type name of their database class.
                var roleObject = objects.GetModelById(typeof(DbRole).FullName);
                roleObject.Name = "Роли";
                roleObject.EntityState = EntityState.Modified;
                Assert.Equal(ActionResults.Success, objects.Save(roleObject).Result);
                // The rename is saved and read back under the same key.
                Assert.Equal("Роли", objects.GetModelById(typeof(DbRole).FullName).Name);
            }
            // A hidden object added later does not reach a stored role's caller.
            using (var context = new EVLALIXContext())
            {
                PrimaryData.InsertProtectedObject(context, new DbProtectedObject("Hidden.Object", "Hidden.Model", "Скрытый", ProtectedObjectGroup.None) { IsHidden = true });
                context.SaveChanges();
            }
            using (var roles = new RoleManager(admin))
                Assert.DoesNotContain(roles.GetModelById(role.Id).Permissions, p => p.ProtectedObject.Id == "Hidden.Object");

            var user = NewUser(admin, "reader", role.Id);
            using (var users = new UserManager(admin))
            {
                user.GroupId = group.Id;
                user.EntityState = EntityState.Modified;
                Assert.Equal(ActionResults.Success, users.Save(user).Result);
                // The user reads back with the group's name, "Hall", as Group.
                Assert.Equal("Hall", users.GetModelById(user.Id).Group);
                // ResetPassword returns the new password and flags the user to change it at first
                // logon; signing in with it succeeds.
                var reset = users.ResetPassword(user.Id);
                Assert.True(users.GetModelById(user.Id).ChangePasswordOnFirstLogon);
                TestDb.SignIn("reader", reset);
                users.ChangePassword(user.Id, "n3w-pass");
            }
            var reader = TestDb.SignIn("reader", "n3w-pass");
            using (var users = new UserManager(reader))
            {
                // No right to users: reading is refused, changing one's own password too.
                Assert.Throws<FaultException>(() => users.GetModelsList());
                Assert.Throws<FaultException>(() => users.ChangeMyPassword("other"));
            }
            using (var organizations = new OrganizationManager(reader))
            {
                // The reader sees 2 organizations: the seeded main company and Branch.
                Assert.Equal(2, organizations.GetModelsList().Count);
                // Read-only rights turn a create into PermissionDeniedCreate rather than a fault.
                Assert.Equal(ActionResults.PermissionDeniedCreate, organizations.Save(new Organization { Name = "Other", EntityState = EntityState.Added }).Result);
            }
            using (var users = new UserManager(admin))
            {
                Assert.Equal(ActionResults.Success, users.ChangeMyPassword("adm1n-pass"));
                // Only admin and reader exist; sorted by UserName descending they are reader,
                // admin, so page 2 of size 1 holds admin out of 2.
                var page = users.GetPage(new Page { Index = 2, Size = 1, SortList = new List<Sort> { new Sort { Property = "UserName", Direction = SortDirection.Descending } } });
                Assert.Equal(2, page.TotalCount);
                Assert.Equal("admin", page.Collection.Single().UserName);
            }
            // Signing in with the new password shows that ChangeMyPassword took effect.
            TestDb.SignIn("admin", "adm1n-pass");
        }

        [Fact]
        public void SavesAreAuditedAndTheHistoryOfARecordIsPaged()
        {
            TestDb.NewCore();
            var admin = TestDb.SignIn();
            var organization = new Organization { Name = "Branch", City = "Minsk", EntityState = EntityState.Added };
            using (var organizations = new OrganizationManager(admin))
            {
                Assert.Equal(ActionResults.Success, organizations.Save(organization).Result);
                organization.City = "Brest";
                organization.EntityState = EntityState.Modified;
                Assert.Equal(ActionResults.Success, organizations.Save(organization).Result);
                Assert.Equal("Brest", organizations.GetModelById(organization.Id).City);
            }
            using (var context = new EVLALIXContext())
            {
                var update = context.Set<DbSensitiveInformationAudit>().Include("SensitiveInformationAuditDatas")
                    .Single(a => a.AuditedObjectId == organization.rowguid && a.Action == SensitiveInformationAuditAction.Update);
                Assert.Equal("admin", update.UserName);
                var city = update.SensitiveInformationAuditDatas.Single(d => d.PropertyName == "City");
                // The update's data rows keep both the old and the new city, under the raw
                // property name "City".
                Assert.Equal(("Minsk", "Brest"), (city.OldValue, city.NewValue));
            }
            var history = new SensitiveInformationAuditManager(admin).GetPage(new Page { Index = 1, Size = 1 }, organization.rowguid);
            // The insert and the update make 2 history entries; page 1 of size 1 holds the update.
            Assert.Equal(2, history.TotalCount);
            Assert.Equal(SensitiveInformationAuditAction.Update, history.Collection.Single().Action);
            // Through the manager, the property is named "Район" rather than "City".
            Assert.Contains(history.Collection.Single().SensitiveInformationAuditDatas, d => d.PropertyName == "Район" && d.NewValue == "Brest");
        }

        [Fact]
        public void DeleteIsSoftAndToggles()
        {
            TestDb.NewCore();
            var admin = TestDb.SignIn();
            using (var organizations = new OrganizationManager(admin))
            {
                var organization = new Organization { Name = "Branch", EntityState = EntityState.Added };
                organizations.Save(organization);
                organization.EntityState = EntityState.Deleted;
                Assert.Equal(ActionResults.Success, organizations.Save(organization).Result);
                // A Deleted save only sets IsDeleted; the record can still be read by id.
                Assert.True(organizations.GetModelById(organization.Id).IsDeleted);
                // With IsOnlyActiveItems, only the seeded main company is left on the page.
                Assert.Single(organizations.GetPage(new Page { Index = 1, Size = 10, IsOnlyActiveItems = true }).Collection);
                Assert.Equal(ActionResults.Success, organizations.Save(organization).Result);
                // Saving the same object again clears IsDeleted, so delete switches back and
                // forth.
                Assert.False(organizations.GetModelById(organization.Id).IsDeleted);
            }
        }

        [Fact]
        public void SaveMoreKeepsAllOrNone()
        {
            TestDb.NewCore();
            var admin = TestDb.SignIn();
            using (var organizations = new OrganizationManager(admin))
            {
                var both = organizations.SaveMore(new List<Organization>
                {
                    new Organization { Name = "First", EntityState = EntityState.Added },
                    new Organization { Name = "Second", EntityState = EntityState.Added }
                });
                // Both new names are saved together in one call.
                Assert.Equal(ActionResults.Success, both.Result);
                // The third is saved, then the duplicate fails: the third is rolled back.
                var failed = organizations.SaveMore(new List<Organization>
                {
                    new Organization { Name = "Third", EntityState = EntityState.Added },
                    new Organization { Name = "First", EntityState = EntityState.Added }
                });
                // The duplicate "First" fails the whole batch with DuplicateItem.
                Assert.Equal(ActionResults.DuplicateItem, failed.Result);
            }
            using (var context = new EVLALIXContext())
                Assert.Equal(new[] { "First", "Main Company", "Second" }, context.Set<DbOrganization>().Select(o => o.Name).OrderBy(n => n).ToArray());
        }
    }
}
