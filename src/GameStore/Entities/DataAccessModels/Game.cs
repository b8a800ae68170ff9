/*
 * The plain game record: the shared base fields plus a price.
 */
namespace GameStore.Entities.DataAccessModels
{
    public class Game : ModelBase
    {
        public decimal Price { get; set; }
    }
}
