/*
 * Checks that both migration configurations work on a fresh SQLite file made by TestDatabase. The
 * store schema goes up to its latest migration, stays unchanged on a repeated update and rolls
 * back to an earlier target. The gamers schema is migrated and seeded.
 */
using System.Data.Entity.Migrations;
using GameStore.Migrations.GameStoreContextMigrations;
using Migrations.GameContextMigrations;
using Xunit;

namespace GameStore.Tests
{
    public class MigrationTests
    {
        [Fact]
        public void GameStoreDatabaseMigratesFromEmptyAndBackToATarget()
        {
            var connectionString = TestDatabase.Create();
            var migrator = new DbMigrator(new GameStoreContextConfiguration { TargetDatabase = TestDatabase.Target(connectionString) });
            migrator.Update();

            // GetDatabaseMigrations lists newest first; the automatic migration's id sits one tick
            // before UniqueCodeNameAdded.
            Assert.Equal(new[] { "201610181231110_removeStockId", "201610111800081_UniqueCodeNameAdded", "201610111800080_UniqueCodeNameAdded_AutomaticMigration" },
                         migrator.GetDatabaseMigrations());
            Assert.DoesNotContain("StockItemId", TestDatabase.Query(connectionString, "SELECT name FROM pragma_table_info('Games')"));
            Assert.Equal(new[] { "Awards", "Developers", "Games" },
                         TestDatabase.Query(connectionString, "SELECT tbl_name FROM sqlite_master WHERE sql LIKE 'CREATE UNIQUE INDEX%IX_CodeName%' ORDER BY 1"));

            // With nothing pending, a second Update adds no history row, so the count stays at
            // three.
            migrator.Update();
            Assert.Equal(3, TestDatabase.Query(connectionString, "SELECT MigrationId FROM __MigrationHistory").Count);

            // Targeting UniqueCodeNameAdded reverts only removeStockId, which brings the
            // StockItemId column back.
            migrator.Update("201610111800081_UniqueCodeNameAdded");
            Assert.Contains("StockItemId", TestDatabase.Query(connectionString, "SELECT name FROM pragma_table_info('Games')"));
        }

        [Fact]
        public void GamersDatabaseMigratesAndSeedsTwoGamersOnce()
        {
            var connectionString = TestDatabase.Create();
            var configuration = new GamersContextConfiguration { TargetDatabase = TestDatabase.Target(connectionString) };
            // The first update ends on an automatic migration, so EF6 seeds on the next one.
            new DbMigrator(configuration).Update();
            new DbMigrator(configuration).Update();
            // After the seeding update, a further update must not seed again: the table holds
            // exactly the two gamers.
            new DbMigrator(configuration).Update();

            var columns = TestDatabase.Query(connectionString, "SELECT name FROM pragma_table_info('Gamers')");
            Assert.DoesNotContain("Version", columns);
            Assert.Contains("Avatar", columns);
            Assert.Equal(new[] { "k11l", "s00k" }, TestDatabase.Query(connectionString, "SELECT CodeName FROM Gamers ORDER BY CodeName"));
        }
    }
}
