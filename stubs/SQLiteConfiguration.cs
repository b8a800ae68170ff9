// Stand-in for SQL Server: registers SQLite (System.Data.SQLite.EF6) as the EF6 provider, so the
// contexts and their migrations run on a local file. Connection strings need BinaryGUID=True.
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.Common;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace GameStore.Stubs
{
    public class SQLiteConfiguration : DbConfiguration
    {
        public const string ProviderName = "System.Data.SQLite";

        public SQLiteConfiguration()
        {
            SetProviderFactory(ProviderName, SQLiteFactory.Instance);
            SetProviderServices(ProviderName, (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            SetDefaultConnectionFactory(new SQLiteConnectionFactory());
            SetMigrationSqlGenerator(ProviderName, () => new SQLiteMigrationSqlGenerator());
        }

        private class SQLiteConnectionFactory : IDbConnectionFactory
        {
            public DbConnection CreateConnection(string connectionString) => new SQLiteConnection(connectionString);
        }
    }
}
