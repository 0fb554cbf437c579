/*
 * Entity Framework context over the cafe database, exposing OFD receipt rows, orders and settings.
 * The constructor turns off automatic initialization, so the schema changes only when
 * MyInitializer is run explicitly. That initializer looks the OFD table up by name and, if none
 * exists, runs an SQL script embedded in this assembly to create it. The OFD entity is one stored
 * fiscal document, with StringLength caps on its text columns.
 */
using System;
using System.Linq;
using System.Data.Entity;
using Evlalix.Cafe.Core.Library;
using System.ComponentModel.DataAnnotations.Schema;

namespace ZalneVo.Ofd.Data
{
    public class DatabaseContext : DbContext
    {
        public DatabaseContext(string connectionString)
            : base(connectionString)
        {
            // A null initializer stops Entity Framework from creating or checking the database
            // whenever this context is first used, so every context over an existing cafe database
            // leaves its schema as it is.
            Database.SetInitializer<DatabaseContext>(null);
        }

        public DbSet<OFD> OFD { get; set; }
        public DbSet<DbOrder> Orders { get; set; }
        public DbSet<DbSetting> Settings { get; set; }

        /// <summary>
        /// Adds the OFD table (Data/OFD.sql) to the cafe's database when it has none. Runs where
        /// the program creates its database, after Evlalix.Cafe.Core's CafeContext.MyInitializer.
        /// </summary>
        internal class MyInitializer : IDatabaseInitializer<DatabaseContext>
        {
            public void InitializeDatabase(DatabaseContext context)
            {
                // The table count makes the initializer idempotent, so any later run finds the
                // table and does nothing.
                if (context.Database.SqlQuery<int>("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @p0", "OFD").Single() > 0)
                    return;
                // The script is an embedded resource named by namespace and file path, so it must
                // stay compiled into the same assembly as the OFD type.
                using (var script = new System.IO.StreamReader(typeof(OFD).Assembly.GetManifestResourceStream("ZalneVo.Ofd.Data.OFD.sql")))
                    context.Database.ExecuteSqlCommand(script.ReadToEnd());
            }
        }
    }

    [Table("OFD")]
    public class OFD
    {
        public int ID { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string VCNumber { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string TerminalId { get; set; }
        public int DocID { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string FiscalSign { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(250)]
        public string QrCodeURL { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string ReceiptSeq { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(10)]
        public string DocType { get; set; }
        /// <summary>
        /// Raw document bytes, stored as binary rather than as the base64 text the API replies
        /// with.
        /// </summary>
        public byte[] Paycheck { get; set; }
        public DateTime SendTime { get; set; }
    }
}
