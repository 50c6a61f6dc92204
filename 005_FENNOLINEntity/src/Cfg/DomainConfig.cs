/*
 * Plain entity storing one string value of up to 2000 characters for each pair of DomainID and
 * ConfigID, which together form its composite key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Cfg
{
    public class DomainConfig
    {
        /// <summary>
        /// DomainID comes first in the composite key and is not generated by the database, so
        /// callers must supply it.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [DbField("xDomainID")]
        public long DomainID { get; set; }

        [Key]
        [Column(Order = 1)]
        [StringLength(50)]
        [DbField("xConfigID")]
        public string ConfigID { get; set; } = string.Empty;

        [DbField("xConfigCatgID")]
        public int? ConfigCatgID { get; set; }

        /// <summary>
        /// A byte rather than a bool, starting at 0.
        /// </summary>
        [DbField("xIsSet")]
        public byte? IsSet { get; set; } = 0;

        [StringLength(2000)]
        [DbField("xValue")]
        public string ConfigValue { get; set; } = string.Empty;

        [DbField("xIsDomainOverWrite")]
        public bool? IsDomainOverWrite { get; set; }
    }
}
