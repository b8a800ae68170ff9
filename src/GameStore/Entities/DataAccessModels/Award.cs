/*
 * An award with an image badge, linked many-to-many to games.
 */
using System.Collections.Generic;

namespace GameStore.Entities.DataAccessModels
{
    public class Award : ModelBase
    {
        public byte[] Badge { get; set; }

        public virtual ICollection<GameWrapper> Games { get; set; } = new List<GameWrapper>();
    }
}
