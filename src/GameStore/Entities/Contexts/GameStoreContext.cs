/*
 * Defines the Entity Framework context for awards, developers and games, and fixes their table
 * names and relationships when the model is built. With a connection string, each SQL log line is
 * passed to the settable Log callback. Log can be assigned after construction because the lambda
 * reads it on each message. The parameterless constructor wires no logging.
 */
namespace GameStore.Entities.Contexts
{
    using GameStore.Entities.DataAccessModels;
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;

    internal class GameStoreContext : DbContext
    {
        internal Action<string> Log { get; set; }

        public GameStoreContext() { }

        public GameStoreContext(string nameOrConnectionString) :
            base(nameOrConnectionString)
        {
            Database.Log = (string log) =>
            {
                Log?.Invoke(log);
            };
        }
   
        public virtual DbSet<Award> Awards { get; set; }

        public virtual DbSet<Developer> Developers { get; set; }

        public virtual DbSet<GameWrapper> Games { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<GameWrapper>().ToTable("Games");

            // Many-to-many: an award can cover many games and a game many awards, stored as pairs
            // in the GameAwards table.
            modelBuilder.Entity<Award>().HasMany(award => award.Games)
                                        .WithMany(game => game.Awards)
                                        .Map(map => map.ToTable("GameAwards"));

            // Each game needs one developer, and deleting a developer also deletes its games.
            modelBuilder.Entity<Developer>().HasMany(developer => developer.Games)
                                            .WithRequired(game => game.Developer)
                                            .WillCascadeOnDelete();

            base.OnModelCreating(modelBuilder);
        }
    }
}
