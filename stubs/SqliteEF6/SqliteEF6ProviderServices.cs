// Stand-in for SQL Server's EF6 provider (System.Data.Entity.SqlServer.SqlProviderServices and
// SqlConnectionFactory): EF6 on SQLite. The provider manifest and the SQL of queries and saves come
// from System.Data.SQLite.EF6; every command runs through SqliteEF6Connection (Mono.Data.Sqlite), as
// System.Data.SQLite's own native part has no build here. Creating, checking and deleting a
// database (a file) is done here; SQL Server's rowversion comes from RowVersionManifest. Switched on by a program's config:
//   <defaultConnectionFactory type="SqliteEF6.SqliteEF6ConnectionFactory, SqliteEF6" />
//   <provider invariantName="SqliteEF6" type="SqliteEF6.SqliteEF6ProviderServices, SqliteEF6" />
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.DependencyResolution;
using System.Data.SQLite.EF6;
using System.IO;
using System.Linq;
using System.Text;
using Mono.Data.Sqlite;

namespace SqliteEF6
{
    public sealed class SqliteEF6ProviderServices : DbProviderServices
    {
        public const string InvariantName = "SqliteEF6";

        // Guids go to SQLite as 16-byte blobs (Mono.Data.Sqlite's way), so the manifest must say so.
        private const string ManifestToken = "BinaryGUID=True";

        public static readonly SqliteEF6ProviderServices Instance = new SqliteEF6ProviderServices();

        private static readonly DbProviderServices sqlite =
            (DbProviderServices)((IServiceProvider)SQLiteProviderFactory.Instance).GetService(typeof(DbProviderServices));

        private SqliteEF6ProviderServices()
        {
            AddDependencyResolver(new SingletonDependencyResolver<DbProviderFactory>(SqliteEF6Factory.Instance, InvariantName));
            AddDependencyResolver(new SingletonDependencyResolver<IProviderInvariantName>(new InvariantNameOf(), k => k is SqliteEF6Factory));
        }

        private sealed class InvariantNameOf : IProviderInvariantName
        {
            public string Name => InvariantName;
        }

        protected override string GetDbProviderManifestToken(DbConnection connection) => ManifestToken;

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) =>
            new RowVersionManifest(sqlite.GetProviderManifest(manifestToken));

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var generated = sqlite.CreateCommandDefinition(((RowVersionManifest)providerManifest).Inner, commandTree).CreateCommand();
            var command = new SqliteEF6Command { CommandText = generated.CommandText, CommandType = generated.CommandType };
            foreach (DbParameter p in generated.Parameters)
                command.Parameters.Add(SqliteEF6Command.Copy(p));
            return CreateCommandDefinition(command);
        }

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            var file = new FileInfo(SqliteEF6Connection.FileOf(connection.ConnectionString));
            return file.Exists && file.Length > 0;
        }

        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            using (var file = new SqliteConnection(connection.ConnectionString))
            {
                file.Open();
                using (var command = new SqliteCommand(DbCreateDatabaseScript(null, storeItemCollection), file))
                    command.ExecuteNonQuery();
            }
        }

        protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            File.Delete(SqliteEF6Connection.FileOf(connection.ConnectionString));
        }

        /// <summary>
        /// CREATE TABLE for every entity set of the store model, with its primary key (an identity
        /// integer key as INTEGER PRIMARY KEY AUTOINCREMENT) and foreign keys; a rowversion has a value
        /// from the insert on, as EF inserts none.
        /// </summary>
        protected override string DbCreateDatabaseScript(string providerManifestToken, StoreItemCollection storeItemCollection)
        {
            var container = storeItemCollection.GetItems<EntityContainer>().Single();
            var sets = container.BaseEntitySets.OfType<EntitySet>().ToList();
            var script = new StringBuilder();
            foreach (var set in sets)
            {
                var lines = new List<string>();
                var keys = set.ElementType.KeyMembers.Cast<EdmProperty>().ToList();
                var rowidKey = keys.Count == 1 && keys[0].IsStoreGeneratedIdentity && keys[0].PrimitiveType.ClrEquivalentType != typeof(Guid);
                foreach (var p in set.ElementType.Properties)
                {
                    if (rowidKey && keys[0] == p)
                        lines.Add($"[{p.Name}] INTEGER PRIMARY KEY AUTOINCREMENT");
                    else
                        lines.Add($"[{p.Name}] {p.TypeUsage.EdmType.Name}{(p.Nullable ? "" : " NOT NULL")}" +
                                  (p.TypeUsage.EdmType.Name == RowVersionManifest.RowVersion ? " DEFAULT (randomblob(8))" : ""));
                }
                if (!rowidKey)
                    lines.Add($"PRIMARY KEY ({string.Join(", ", keys.Select(k => $"[{k.Name}]"))})");
                foreach (var association in container.BaseEntitySets.OfType<AssociationSet>())
                {
                    var constraint = association.ElementType.Constraint;
                    var dependent = association.AssociationSetEnds[constraint.ToRole.Name].EntitySet;
                    var principal = association.AssociationSetEnds[constraint.FromRole.Name].EntitySet;
                    if (dependent == set)
                        lines.Add($"FOREIGN KEY ({string.Join(", ", constraint.ToProperties.Select(c => $"[{c.Name}]"))}) " +
                                  $"REFERENCES [{TableOf(principal)}] ({string.Join(", ", constraint.FromProperties.Select(c => $"[{c.Name}]"))})");
                }
                script.AppendLine($"CREATE TABLE [{TableOf(set)}] (\n  {string.Join(",\n  ", lines)}\n);");
                // SQL Server renews a rowversion on every insert and update; triggers do it here.
                foreach (var p in set.ElementType.Properties.Where(p => p.TypeUsage.EdmType.Name == RowVersionManifest.RowVersion))
                    foreach (var e in new[] { "INSERT", "UPDATE" })
                        script.AppendLine($"CREATE TRIGGER [{TableOf(set)}_{p.Name}_{e}] AFTER {e} ON [{TableOf(set)}] BEGIN " +
                                          $"UPDATE [{TableOf(set)}] SET [{p.Name}] = randomblob(8) WHERE rowid = NEW.rowid; END;");
            }
            return script.ToString();
        }

        private static string TableOf(EntitySet set) => set.Table ?? set.Name;
    }

    /// <summary>Stand-in for SqlClientFactory: makes SqliteEF6 connections and commands.</summary>
    public sealed class SqliteEF6Factory : DbProviderFactory
    {
        public static readonly SqliteEF6Factory Instance = new SqliteEF6Factory();

        public override DbConnection CreateConnection() => new SqliteEF6Connection();
        public override DbCommand CreateCommand() => new SqliteEF6Command();
        public override DbParameter CreateParameter() => new SqliteParameter();
        public override DbConnectionStringBuilder CreateConnectionStringBuilder() => new DbConnectionStringBuilder();
    }

    /// <summary>
    /// Stand-in for SqlConnectionFactory: a context's connection string (Data Source=&lt;file&gt;) or
    /// name (the file &lt;name&gt;.db) gives a SqliteEF6Connection.
    /// </summary>
    public sealed class SqliteEF6ConnectionFactory : IDbConnectionFactory
    {
        public DbConnection CreateConnection(string nameOrConnectionString)
        {
            return new SqliteEF6Connection(nameOrConnectionString.Contains("=") ? nameOrConnectionString : $"Data Source={nameOrConnectionString}.db");
        }
    }
}
