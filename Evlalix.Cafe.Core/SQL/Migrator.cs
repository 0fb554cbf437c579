/*
 * Runs the embedded ManualMigration SQL script against a SQL Server database and tests whether a
 * connection string opens. Each method opens and disposes its own connection.
 */
using System;
using System.Data.SqlClient;
using Evlalix.Cafe.Core.Properties;

namespace Evlalix.Cafe.Core.SQL
{
    public class Migrator
    {
        public static void Migrate(string connectionString)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                var command = connection.CreateCommand();
                // The whole resource text is sent as one command.
                command.CommandText = Resources.ManualMigration;
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        public static bool CheckConnection(string connectionString)
        {
            try
            {
                using (var connection = new SqlConnection(connectionString))
                {
                    connection.Open();
                    connection.Close();
                    // Only ever returns true: a failed open throws out of the method instead of
                    // returning false.
                    return true;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
