/*
 * A separate context that holds only gamers; unlike the store context, it forwards no SQL log.
 */
namespace GameStore.Entities.Contexts
{
    using System.Data.Entity;
    using GameStore.Entities.DataAccessModels;

    internal class GamersContext : DbContext
    {
        public GamersContext() { }

        public GamersContext(string nameOrConnectionString) :
            base(nameOrConnectionString)
        { }

        public DbSet<Gamer> Gamers { get; set; }
    }
}
