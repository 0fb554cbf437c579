using System;
using System.Linq;
using EVLALIX.Core.Library;
using EVLALIX.Core.Library.Security;
using EVLALIX.Core.Managers.Security;
using EVLALIX.Core.SystemCore;
using Xunit;

namespace Evlalix.Tests
{
    [Collection("Database")]
    public class CoreTests
    {
        [Fact]
        public void NewDatabaseIsCreatedAndSeeded()
        {
            var file = TestDb.NewCore();
            using (var context = new EVLALIXContext())
            {
                Assert.True(context.Database.Exists());
                Assert.Equal(7, context.Set<DbProtectedObject>().Count());
                var admin = context.Set<DbUser>().Include("Role.Permissions").Single();
                Assert.Equal("admin", admin.UserName);
                Assert.True(admin.Role.IsAdministrator);
                Assert.Equal(7, admin.Role.Permissions.Count);
            }
            var session = TestDb.SignIn();
            Assert.Equal("admin", StateManager.GetUserBySessionId(session).UserName);
        }
    }
}
