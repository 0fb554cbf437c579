using System.Runtime.CompilerServices;
using Evlalix.Cafe.Core;

namespace Evlalix.Tests.Cafe
{
    internal static class CafeDb
    {
        /// <summary>A new cafe database, created and seeded through CafeContext.MyInitializer as the program's start does; signs in as admin (the seed sets its password to 0000) at till 1.</summary>
        public static string New([CallerMemberName] string name = null)
        {
            AppSettings.ConnectionString = "Data Source=" + TestDb.File(name);
            using (var context = new CafeContext())
            {
                new CafeContext.MyInitializer().InitializeDatabase(context);
            }
            AppSettings.CashierId = 1;
            return TestDb.SignIn("admin", "0000");
        }
    }
}
