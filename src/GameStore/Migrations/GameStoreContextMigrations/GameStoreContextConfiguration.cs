namespace GameStore.Migrations.GameStoreContextMigrations
{
    using System.Data.Entity.Migrations;
    using GameStore.Entities.Contexts;

    internal sealed class GameStoreContextConfiguration : DbMigrationsConfiguration<GameStoreContext>
    {
        public GameStoreContextConfiguration()
        {
            // UniqueCodeNameAdded carries a Source model: the tables before it come from an
            // automatic migration.
            AutomaticMigrationsEnabled = true;
            MigrationsDirectory = @"GameStore\Migrations\GameStoreContextMigrations";

            AutomaticMigrationDataLossAllowed = true;
        }
    }
}
