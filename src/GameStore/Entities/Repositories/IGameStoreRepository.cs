/*
 * Contract for looking up a game by code name, listing games as plain records, and adding games
 * either as wrappers or assembled from a game, a developer and awards.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GameStore.Entities.DataAccessModels;

namespace GameStore.Entities.Repositories
{
    public interface IGameStoreRepository
    {
        Task<GameWrapper> GetSingleGame(string codeName);

        Task<IEnumerable<Game>> GetAllGames();

        Task<GameWrapper> AddGame(GameWrapper game);

        Task<GameWrapper> AddGame(Game game, Developer developer, IEnumerable<Award> awards);
    }

}
