/*
 * Entity Framework DbContext over the security and audit tables: protected objects, organizations,
 * roles with their permissions, users, user groups and sensitive-information audits. The
 * parameterless constructor reads the static CONNECTION_STRING, so that field must be assigned
 * before such a context is created.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration.Conventions;
using EVLALIX.Core.Library.Audit;
using EVLALIX.Core.Library.Security;

namespace EVLALIX.Core.Library
{
    /// <summary>
    ///     Контекст таблиц модуля доступа
    /// </summary>
    public class EVLALIXContext : DbContext
    {
        /// <summary>
        ///     Строка соединения
        /// </summary>
        public static string CONNECTION_STRING;

        public EVLALIXContext()
            : base(CONNECTION_STRING)
        {
        }

        protected EVLALIXContext(string nameOrConnectionString)
            : base(nameOrConnectionString)
        {
        }
        internal DbSet<DbProtectedObject> ProtectedObjects { get; set; }

        internal DbSet<DbOrganization> Organizations { get; set; }

        internal DbSet<DbRole> Roles { get; set; }
        internal DbSet<DbRolePermission> RolePermissions { get; set; }

        internal DbSet<DbUser> Users { get; set; }
        internal DbSet<DbUserGroup> UserGroups { get; set; }

        internal DbSet<DbSensitiveInformationAudit> SensitiveInformationAudits { get; set; }





        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            // With both cascade-delete conventions removed, the foreign keys Entity Framework
            // generates carry no cascade delete. The database therefore rejects deleting a parent
            // row that still has dependants.
            modelBuilder.Conventions.Remove<OneToManyCascadeDeleteConvention>();
            modelBuilder.Conventions.Remove<ManyToManyCascadeDeleteConvention>();
        }

    }
}
