using System;
using System.IO;
using System.Runtime.CompilerServices;
using EVLALIX.Core.Library;
using EVLALIX.Core.SystemCore;
using Xunit;

// Reports print under the current folder, which some tests switch: no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Evlalix.Tests
{
    /// <summary>Tests on database files share static state (connection string, sessions): one at a time.</summary>
    [CollectionDefinition("Database", DisableParallelization = true)]
    public class DatabaseCollection { }

    internal static class TestDb
    {
        /// <summary>A fresh file for one test, named after it.</summary>
        public static string File(string name)
        {
            var dir = Path.Combine(Path.GetTempPath(), "evlalix-tests");
            Directory.CreateDirectory(dir);
            var file = Path.Combine(dir, name + ".db");
            System.IO.File.Delete(file);
            return file;
        }

        /// <summary>A new EVLALIXContext database, created and seeded the way a program's start does it.</summary>
        public static string NewCore([CallerMemberName] string name = null)
        {
            var file = File(name);
            EVLALIXContext.CONNECTION_STRING = "Data Source=" + file;
            new DataAccessHelper<EVLALIXContext>().CreateDataBaseIfNotExist();
            return file;
        }

        public static string SignIn(string userName = "admin", string password = "P@ssw0rd")
        {
            var session = Guid.NewGuid().ToString();
            StateManager.Authentication(userName, password, session);
            return session;
        }
    }
}
