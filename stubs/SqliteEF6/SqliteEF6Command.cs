// Stand-in for SQL Server's System.Data.SqlClient.SqlCommand: runs a command on the SQLite file of a
// SqliteEF6Connection through Mono.Data.Sqlite. It takes any DbParameter (SqlParameter too) and
// turns the SQL Server forms the code's own SQL uses into SQLite's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqliteEF6
{
    public sealed class SqliteEF6Command : DbCommand, ICloneable
    {
        private SqliteEF6Connection connection;
        private SqliteEF6Transaction transaction;
        private readonly ParameterList parameters = new ParameterList();

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection
        {
            get => connection;
            set => connection = (SqliteEF6Connection)value;
        }

        protected override DbTransaction DbTransaction
        {
            get => transaction;
            set => transaction = (SqliteEF6Transaction)value;
        }

        protected override DbParameterCollection DbParameterCollection => parameters;

        /// <summary>
        /// Gives a SqliteParameter, where SqlCommand's CreateParameter gives a SqlParameter.
        /// </summary>
        protected override DbParameter CreateDbParameter() => new SqliteParameter();

        /// <summary>
        /// Does nothing, unlike SqlCommand.Cancel, which tries to stop a command that is running.
        /// </summary>
        public override void Cancel() { }

        public override void Prepare() { }

        public override int ExecuteNonQuery()
        {
            using (var command = Build())
                return command.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            using (var command = Build())
                return command.ExecuteScalar();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => Build().ExecuteReader(behavior);

        public object Clone()
        {
            // The clone's parameters are SqliteParameter copies whatever type the originals had,
            // and UpdatedRowSource and DesignTimeVisible are not carried over.
            var clone = new SqliteEF6Command { CommandText = CommandText, CommandType = CommandType, CommandTimeout = CommandTimeout, connection = connection, transaction = transaction };
            foreach (DbParameter p in parameters)
                clone.Parameters.Add(Copy(p));
            return clone;
        }

        internal static SqliteParameter Copy(DbParameter p)
        {
            return new SqliteParameter(p.ParameterName, p.DbType)
            {
                Value = p.Value,
                Direction = p.Direction,
                Size = p.Size,
                IsNullable = p.IsNullable,
                SourceColumn = p.SourceColumn
            };
        }

        private SqliteCommand Build()
        {
            if (connection == null || connection.State != ConnectionState.Open)
                throw new InvalidOperationException("The command needs an open connection.");
            var command = new SqliteCommand(Translate(CommandText), connection.Inner) { CommandTimeout = CommandTimeout };
            if (transaction != null)
                command.Transaction = transaction.Inner;
            foreach (DbParameter p in parameters)
                command.Parameters.Add(Copy(p));
            return command;
        }

        private static readonly Regex Truncate = new Regex(@"^\s*TRUNCATE\s+TABLE\s+", RegexOptions.IgnoreCase);
        private static readonly Regex DeleteJoin = new Regex(@"^\s*DELETE\s+(\w+)\s+FROM\s+(\S+)\s+(?:AS\s+)?(\w+)\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex DeleteNoFrom = new Regex(@"^\s*DELETE\s+(?!FROM\b)(\S+)(?=\s+WHERE\b|\s*$)", RegexOptions.IgnoreCase);
        private static readonly Regex IdentityKey = new Regex(@"\bint\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)\s+NOT\s+NULL\s+PRIMARY\s+KEY\b", RegexOptions.IgnoreCase);
        private static readonly Regex MaxLength = new Regex(@"(?<=\b(?:n?varchar|varbinary))\s*\(\s*max\s*\)", RegexOptions.IgnoreCase);

        /// <summary>
        /// SQL Server forms into SQLite's: TRUNCATE TABLE t; DELETE t WHERE ...; DELETE a FROM t a
        /// JOIN ... WHERE ... (the rows of t that the join selects); last_rows_affected() of the
        /// generated identity inserts; CREATE TABLE with an int IDENTITY(1,1) key and (max) lengths;
        /// INFORMATION_SCHEMA.TABLES.
        /// </summary>
        internal static string Translate(string sql)
        {
            sql = sql.Replace("last_rows_affected()", "changes()");
            sql = IdentityKey.Replace(sql, "INTEGER PRIMARY KEY AUTOINCREMENT");
            sql = MaxLength.Replace(sql, "");
            sql = sql.Replace("INFORMATION_SCHEMA.TABLES", "(SELECT name AS TABLE_NAME FROM sqlite_master WHERE type = 'table')");
            sql = Truncate.Replace(sql, "DELETE FROM ");
            // Unlike SqlCommand, which sends its text unchanged, a DELETE with a join is rewritten
            // by rowid: DELETE a FROM Orders a JOIN Items i ON i.OrderId = a.Id WHERE i.Qty = 0
            // becomes DELETE FROM Orders WHERE rowid IN (SELECT a.rowid FROM Orders a JOIN Items i
            // ON i.OrderId = a.Id WHERE i.Qty = 0).
            var join = DeleteJoin.Match(sql);
            if (join.Success && string.Equals(join.Groups[1].Value, join.Groups[3].Value, StringComparison.OrdinalIgnoreCase))
            {
                var table = join.Groups[2].Value;
                var alias = join.Groups[1].Value;
                return $"DELETE FROM {table} WHERE rowid IN (SELECT {alias}.rowid FROM {table} {alias} {join.Groups[4].Value})";
            }
            return DeleteNoFrom.Replace(sql, "DELETE FROM $1");
        }

        /// <summary>Holds any DbParameter; they are copied into SQLite parameters when the command runs.</summary>
        private sealed class ParameterList : DbParameterCollection
        {
            private readonly List<DbParameter> items = new List<DbParameter>();

            public override int Count => items.Count;
            public override object SyncRoot => items;
            /// <summary>
            /// Takes any DbParameter, where SqlParameterCollection.Add refuses anything but a
            /// SqlParameter.
            /// </summary>
            public override int Add(object value) { items.Add((DbParameter)value); return items.Count - 1; }
            public override void AddRange(Array values) { foreach (var v in values) Add(v); }
            public override void Clear() => items.Clear();
            public override bool Contains(object value) => items.Contains((DbParameter)value);
            public override bool Contains(string value) => IndexOf(value) >= 0;
            public override void CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);
            public override IEnumerator GetEnumerator() => items.GetEnumerator();
            public override int IndexOf(object value) => items.IndexOf((DbParameter)value);
            public override int IndexOf(string parameterName) => items.FindIndex(p => Same(p.ParameterName, parameterName));
            public override void Insert(int index, object value) => items.Insert(index, (DbParameter)value);
            public override void Remove(object value) => items.Remove((DbParameter)value);
            public override void RemoveAt(int index) => items.RemoveAt(index);
            public override void RemoveAt(string parameterName) => items.RemoveAt(IndexOf(parameterName));
            protected override DbParameter GetParameter(int index) => items[index];
            protected override DbParameter GetParameter(string parameterName) => items[IndexOf(parameterName)];
            protected override void SetParameter(int index, DbParameter value) => items[index] = value;
            protected override void SetParameter(string parameterName, DbParameter value) => items[IndexOf(parameterName)] = value;

            private static bool Same(string a, string b) => string.Equals(a?.TrimStart('@', ':', '$'), b?.TrimStart('@', ':', '$'), StringComparison.OrdinalIgnoreCase);
        }
    }
}
