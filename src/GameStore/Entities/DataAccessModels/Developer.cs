/*
 * A developer and the games it owns, starting with an empty collection.
 */
using System.Collections.Generic;

namespace GameStore.Entities.DataAccessModels
{
    public class Developer : ModelBase
    {
        public virtual ICollection<GameWrapper> Games { get; set; } = new List<GameWrapper>();
    }
}
