/*
 * A stored game that also carries its required developer and its awards, both reached through
 * navigation properties.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace GameStore.Entities.DataAccessModels
{
    public class GameWrapper : Game
    {
        [Required]
        public virtual Developer Developer { get; set; }

        public virtual ICollection<Award> Awards { get; set; } = new List<Award>();
    }
}
