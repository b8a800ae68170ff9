/*
 * Reads and adds developers through a store context that it builds from the configured connection
 * string and owns until disposal. Unlike the game repository, it attaches no SQL logging.
 */
using GameStore.Entities.Configuration;
using GameStore.Entities.Contexts;
using GameStore.Entities.DataAccessModels;
using Microsoft.Extensions.Options;
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace GameStore.Entities.Repositories
{
    public class GameDevelopersRepository : IGameDevelopersRepository, IDisposable
    {
        private GameStoreContext _context;

        public GameDevelopersRepository(IOptions<ConnectionOptions> connectionOptions)
        {
            _context = new GameStoreContext(connectionOptions.Value.ConnectionString);
        }

        public async Task<Developer> GetSingleDeveloper(string codeName)
        {
            // Returns null when no developer has the code name; the unique index on code names
            // stops it from matching more than one.
            return await _context.Developers.Where(developer => developer.CodeName == codeName)
                                            .SingleOrDefaultAsync();
        }

        public async Task<Developer> AddDeveloper(Developer developer)
        {
            if (developer == null)
                throw new ArgumentNullException(nameof(developer));

            // Add marks the developer as new and returns the same instance; after the save, its
            // store-generated Id is filled in.
            var addedDeveloper = _context.Developers.Add(developer);
            await _context.SaveChangesAsync();

            return addedDeveloper;
        }

        public async Task<Developer[]> GetAllDevelopers()
        {
            return await _context.Developers.ToArrayAsync();
        }

        public void Dispose()
        {
            _context.Dispose();
        }
    }
}
