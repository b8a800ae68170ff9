/*
 * Contract for looking up a developer by code name, adding one, and listing all developers.
 */
using System.Threading.Tasks;
using GameStore.Entities.DataAccessModels;

namespace GameStore.Entities.Repositories
{
    public interface IGameDevelopersRepository
    {
        Task<Developer> GetSingleDeveloper(string codeName);

        Task<Developer> AddDeveloper(Developer developer);

        Task<Developer[]> GetAllDevelopers();
    }
}
