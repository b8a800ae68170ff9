/*
 * Configures migrations for GamersContext so that schema changes apply automatically, even when
 * they lose data, and two gamers are seeded after each migration run.
 */
namespace Migrations.GameContextMigrations
{
    using System.Data.Entity.Migrations;
    using GameStore.Entities.Contexts;

    internal sealed class GamersContextConfiguration : DbMigrationsConfiguration<GamersContext>
    {
        public GamersContextConfiguration()
        {
            AutomaticMigrationsEnabled = true;
            MigrationsDirectory = @"GamersContextMigrations\Migrations";

            // Lets automatic migrations drop columns or tables; without it such changes raise an
            // error instead.
            AutomaticMigrationDataLossAllowed = true;
        }

        protected override void Seed(GamersContext context)
        {
            // Matching on CodeName makes reruns update these rows instead of inserting duplicates
            // that the unique CodeName index would reject.
            context.Gamers.AddOrUpdate(
                gamer => gamer.CodeName,
                new GameStore.Entities.DataAccessModels.Gamer { CodeName = "s00k", DisplayName = "Spooking Spooker" },
                new GameStore.Entities.DataAccessModels.Gamer { CodeName = "k11l", DisplayName = "Instant Gamester" }
            );
        }
    }
}
