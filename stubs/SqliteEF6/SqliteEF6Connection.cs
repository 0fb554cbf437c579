// Stand-in for SQL Server's System.Data.SqlClient.SqlConnection: a connection to a SQLite file
// (Data Source=<file>) through Mono.Data.Sqlite over Debian's libsqlite3. Under a TransactionScope
// it joins the ambient transaction and keeps its file connection open until the scope ends, so
// several SaveChanges in one scope share one SQLite transaction.
using System;
using System.Data;
using System.Data.Common;
using System.Transactions;
using Mono.Data.Sqlite;

namespace SqliteEF6
{
    public sealed class SqliteEF6Connection : DbConnection
    {
        static SqliteEF6Connection()
        {
            SqliteFunction.RegisterFunction(typeof(GetDateFunction));
            SqliteFunction.RegisterFunction(typeof(CharIndexFunction));
            SqliteFunction.RegisterFunction(typeof(ReverseFunction));
        }

        private ConnectionState state = ConnectionState.Closed;
        private Transaction enlisted;
        internal SqliteConnection Inner;

        public SqliteEF6Connection() { }

        public SqliteEF6Connection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString { get; set; }
        /// <summary>
        /// The file name without its extension, where SqlConnection.Database gives the database
        /// named in the connection string or in use on the server.
        /// </summary>
        public override string Database => System.IO.Path.GetFileNameWithoutExtension(DataSource);
        /// <summary>
        /// The Data Source path (null when the connection string has none), where
        /// SqlConnection.DataSource names the server.
        /// </summary>
        public override string DataSource => FileOf(ConnectionString);
        /// <summary>
        /// SQLite's library version, given even while closed; SqlConnection.ServerVersion gives SQL
        /// Server's version and throws on a closed connection.
        /// </summary>
        public override string ServerVersion => SqliteConnection.SQLiteVersion;
        public override ConnectionState State => state;
        protected override DbProviderFactory DbProviderFactory => SqliteEF6Factory.Instance;

        internal static string FileOf(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            return builder.TryGetValue("Data Source", out var file) ? (string)file : null;
        }

        /// <summary>
        /// Always throws, where SqlConnection.ChangeDatabase switches the open connection to
        /// another database.
        /// </summary>
        public override void ChangeDatabase(string databaseName) => throw new NotSupportedException();

        public override void Open()
        {
            if (state == ConnectionState.Open)
                throw new InvalidOperationException("The connection is already open.");
            if (Inner == null)
            {
                // Enlist=N: the ambient transaction is joined below, once per scope, not by Mono.Data.Sqlite.
                Inner = new SqliteConnection(ConnectionString + ";Enlist=N");
                Inner.Open();
                using (var pragma = new SqliteCommand("PRAGMA foreign_keys = ON", Inner))
                    pragma.ExecuteNonQuery();
            }
            state = ConnectionState.Open;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
            if (Transaction.Current != null)
                EnlistTransaction(Transaction.Current);
        }

        public override void Close()
        {
            if (state == ConnectionState.Closed)
                return;
            state = ConnectionState.Closed;
            if (enlisted == null)
                CloseInner();
            OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
        }

        private void CloseInner()
        {
            Inner?.Dispose();
            Inner = null;
        }

        public override void EnlistTransaction(Transaction transaction)
        {
            if (transaction == null || transaction == enlisted)
                return;
            if (enlisted != null)
                throw new InvalidOperationException("The connection is already in a transaction.");
            enlisted = transaction;
            transaction.EnlistVolatile(new Enlistment(this, Inner.BeginTransaction()), EnlistmentOptions.None);
        }

        protected override DbTransaction BeginDbTransaction(System.Data.IsolationLevel isolationLevel)
        {
            // The isolation level argument is ignored, unlike SqlConnection.BeginTransaction,
            // which starts the transaction at the level asked for.
            return new SqliteEF6Transaction(this, Inner.BeginTransaction());
        }

        protected override DbCommand CreateDbCommand() => new SqliteEF6Command { Connection = this };

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }

        /// <summary>Commits or rolls back the SQLite transaction when the ambient one ends.</summary>
        private sealed class Enlistment : IEnlistmentNotification
        {
            private readonly SqliteEF6Connection connection;
            private readonly SqliteTransaction transaction;

            public Enlistment(SqliteEF6Connection connection, SqliteTransaction transaction)
            {
                this.connection = connection;
                this.transaction = transaction;
            }

            public void Prepare(PreparingEnlistment preparingEnlistment) => preparingEnlistment.Prepared();

            public void Commit(System.Transactions.Enlistment enlistment)
            {
                transaction.Commit();
                End(enlistment);
            }

            public void Rollback(System.Transactions.Enlistment enlistment)
            {
                transaction.Rollback();
                End(enlistment);
            }

            public void InDoubt(System.Transactions.Enlistment enlistment) => End(enlistment);

            private void End(System.Transactions.Enlistment enlistment)
            {
                connection.enlisted = null;
                if (connection.state == ConnectionState.Closed)
                    connection.CloseInner();
                enlistment.Done();
            }
        }
    }

    /// <summary>Stand-in for SqlTransaction: a SQLite transaction owned by a SqliteEF6Connection.</summary>
    public sealed class SqliteEF6Transaction : DbTransaction
    {
        private readonly SqliteEF6Connection connection;
        internal readonly SqliteTransaction Inner;

        internal SqliteEF6Transaction(SqliteEF6Connection connection, SqliteTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        protected override DbConnection DbConnection => connection;
        public override System.Data.IsolationLevel IsolationLevel => Inner.IsolationLevel;
        public override void Commit() => Inner.Commit();
        public override void Rollback() => Inner.Rollback();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>SQL Server's GETDATE(): the local date and time.</summary>
    [SqliteFunction(Name = "GETDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
    public sealed class GetDateFunction : SqliteFunction
    {
        public override object Invoke(object[] args) => DateTime.Now;
    }

    /// <summary>SQL Server's CHARINDEX(find, text): 1-based position of find in text, 0 when absent.</summary>
    [SqliteFunction(Name = "CHARINDEX", Arguments = 2, FuncType = FunctionType.Scalar)]
    public sealed class CharIndexFunction : SqliteFunction
    {
        /// <summary>
        /// Takes exactly two arguments, where SQL Server's CHARINDEX also accepts a start position;
        /// the search here is always case-insensitive, while SQL Server's follows the collation.
        /// </summary>
        public override object Invoke(object[] args)
        {
            if (args[0] is DBNull || args[1] is DBNull)
                return DBNull.Value;
            return args[1].ToString().IndexOf(args[0].ToString(), StringComparison.OrdinalIgnoreCase) + 1;
        }
    }

    /// <summary>SQL Server's REVERSE(text).</summary>
    [SqliteFunction(Name = "REVERSE", Arguments = 1, FuncType = FunctionType.Scalar)]
    public sealed class ReverseFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] is DBNull)
                return DBNull.Value;
            var text = args[0].ToString().ToCharArray();
            Array.Reverse(text);
            return new string(text);
        }
    }
}
