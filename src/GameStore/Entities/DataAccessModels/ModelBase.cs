/*
 * Shared fields for the stored entities: a store-generated Guid key, an optional display name and
 * a required code name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GameStore.Entities.DataAccessModels
{
    public class ModelBase
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid Id { get; set; }
        
        public string DisplayName { get; set; }

        /// <summary>
        /// The code name is unique per table and capped at 254 characters so the column can be
        /// indexed; lookups by code name rely on it.
        /// </summary>
        [Required]
        [MaxLength(254)]
        [Index(IsUnique = true)]
        public string CodeName { get; set; }
    }
}
