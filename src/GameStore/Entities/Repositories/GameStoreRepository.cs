/*
 * Stores and reads games through a store context that it owns and disposes, using AutoMapper to
 * convert between wrappers and plain games. A game is added either as a ready wrapper or built
 * from a plain game plus a developer and awards, which are first resolved to tracked rows.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using GameStore.Entities.Configuration;
using GameStore.Entities.Contexts;
using GameStore.Entities.DataAccessModels;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace GameStore.Entities.Repositories
{
    public class GameStoreRepository : IGameStoreRepository, IDisposable
    {
        private GameStoreContext _storeContext;
        private IMapper _mapper;

        /// <summary>
        /// Takes an existing context and mapper and rejects nulls; Dispose disposes this context as
        /// well.
        /// </summary>
        internal GameStoreRepository(GameStoreContext gameStoreContext, IMapper mapper) 
        {
            if (gameStoreContext == null)
                throw new ArgumentNullException(nameof(gameStoreContext));
            if (mapper == null)
                throw new ArgumentNullException(nameof(mapper));

            _storeContext = gameStoreContext;
            _mapper = mapper;
        }

        public GameStoreRepository(IOptions<ConnectionOptions> options, ILogger<IGameStoreRepository> logger, IMapper mapper)
            : this (new GameStoreContext(options.Value.ConnectionString), mapper)
        {
            // Sends the context's SQL log to the logger at debug level. Setting it after the
            // chained constructor still works because the context reads Log on each message.
            _storeContext.Log = message => logger.LogDebug(message);
        }

        public async Task<GameWrapper> AddGame(GameWrapper game)
        {
            if (game == null)
                throw new ArgumentNullException(nameof(game));

            var addedGame = _storeContext.Games.Add(game);
            await _storeContext.SaveChangesAsync();

            return addedGame;
        }

        public async Task<GameWrapper> AddGame(Game game, Developer developer, IEnumerable<Award> awards)
        {
            if (game == null)
                throw new ArgumentNullException(nameof(game));
            if (developer == null)
                throw new ArgumentNullException(nameof(developer));
            if (awards == null)
                throw new ArgumentNullException(nameof(awards));

            var wrappedGame = _mapper.Map<Game, GameWrapper>(game);
            // Find returns the tracked developer for this Id, so saving links the game to the
            // existing row instead of inserting the passed object as a new developer.
            wrappedGame.Developer = _storeContext.Developers.Find(developer.Id);
            // Each award is resolved the same way; ToList runs all the lookups before they are
            // added to the wrapper's list.
            awards.Select(award => _storeContext.Awards.Find(award.Id))
                  .ToList()
                  .ForEach(wrappedGame.Awards.Add);

            var addedGame = _storeContext.Games.Add(wrappedGame);
            await _storeContext.SaveChangesAsync();

            return addedGame;
        }

        public async Task<GameWrapper> GetSingleGame(string codeName)
        {
            // The developer and awards are loaded eagerly with the game; the result is null when
            // no game has the code name.
            return await _storeContext.Games.Include(wrapper => wrapper.Developer)
                                            .Include(wrapper => wrapper.Awards)
                                            .Where(game => game.CodeName == codeName)
                                            .SingleOrDefaultAsync();
        }

        public async Task<IEnumerable<Game>> GetAllGames()
        {
            // Games are loaded into memory without their developer or awards, then each is copied
            // to a plain game by the wrapper-to-game map.
            IEnumerable<GameWrapper> wrappers = await _storeContext.Games.ToArrayAsync();

            return _mapper.Map<IEnumerable<GameWrapper>, IEnumerable<Game>>(wrappers);
        }

        public void Dispose()
        {
            _storeContext.Dispose();
        }
    }
}
