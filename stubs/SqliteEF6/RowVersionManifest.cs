// Part of SQL Server's stand-in (stubs/SqliteEF6): SQLite's provider manifest with SQL Server's
// rowversion store type added, which [Timestamp] columns ask for. Such a column is a blob with a
// random default that a trigger renews on every update (see SqliteEF6ProviderServices.DbCreateDatabaseScript).
using System.Collections.ObjectModel;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;

namespace SqliteEF6
{
    internal sealed class RowVersionManifest : DbProviderManifest
    {
        public const string RowVersion = "rowversion";

        private static readonly ExtraTypes extra = new ExtraTypes();
        private static readonly PrimitiveType rowversion = extra.GetStoreTypes().Single();

        public RowVersionManifest(DbProviderManifest inner)
        {
            Inner = inner;
        }

        /// <summary>SQLite's own manifest, which its SQL generation needs.</summary>
        public DbProviderManifest Inner { get; }

        public override string NamespaceName => Inner.NamespaceName;

        /// <summary>
        /// Store types are SQLite's plus rowversion, so apart from rowversion their names and
        /// facets follow SQLite and not SQL Server's manifest.
        /// </summary>
        public override ReadOnlyCollection<PrimitiveType> GetStoreTypes() =>
            Inner.GetStoreTypes().Concat(new[] { rowversion }).ToList().AsReadOnly();

        public override ReadOnlyCollection<EdmFunction> GetStoreFunctions() => Inner.GetStoreFunctions();

        public override ReadOnlyCollection<FacetDescription> GetFacetDescriptions(EdmType edmType) =>
            edmType == rowversion ? extra.GetFacetDescriptions(edmType) : Inner.GetFacetDescriptions(edmType);

        public override TypeUsage GetEdmType(TypeUsage storeType) =>
            storeType.EdmType == rowversion ? extra.GetEdmType(storeType) : Inner.GetEdmType(storeType);

        public override TypeUsage GetStoreType(TypeUsage edmType) => Inner.GetStoreType(edmType);

        protected override XmlReader GetDbInformation(string informationType) => Inner.GetInformation(informationType);

        public override bool SupportsEscapingLikeArgument(out char escapeCharacter) => Inner.SupportsEscapingLikeArgument(out escapeCharacter);

        public override string EscapeLikeArgument(string argument) => Inner.EscapeLikeArgument(argument);

        public override bool SupportsInExpression() => Inner.SupportsInExpression();

        private sealed class ExtraTypes : DbXmlEnabledProviderManifest
        {
            private const string Xml =
                "<ProviderManifest Namespace=\"SQLite\" xmlns=\"http://schemas.microsoft.com/ado/2006/04/edm/providermanifest\">" +
                "<Types><Type Name=\"" + RowVersion + "\" PrimitiveTypeKind=\"Binary\"><FacetDescriptions>" +
                "<MaxLength DefaultValue=\"8\" Constant=\"true\" /><FixedLength DefaultValue=\"true\" Constant=\"true\" />" +
                "</FacetDescriptions></Type></Types><Functions /></ProviderManifest>";

            public ExtraTypes() : base(XmlReader.Create(new StringReader(Xml)))
            {
            }

            public override TypeUsage GetEdmType(TypeUsage storeType) =>
                TypeUsage.CreateBinaryTypeUsage(PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.Binary), true, 8);

            public override TypeUsage GetStoreType(TypeUsage edmType) => throw new System.NotSupportedException();

            protected override XmlReader GetDbInformation(string informationType) => null;
        }
    }
}
