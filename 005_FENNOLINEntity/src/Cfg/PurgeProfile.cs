/*
 * Plain entity keyed by an int PurgeID holding a domain id, purge type, time and day, an active
 * flag, and last and next purge dates.
 */
using System;
using System.ComponentModel.DataAnnotations;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Cfg
{
    public class PurgeProfile
    {
        [Key]
        [DbField("xPurgeID")]
        public int PurgeID { get; set; }

        [DbField("xDomainID")]
        public long? DomainID { get; set; }

        /// <summary>
        /// No property here has a default, so strings start null, not empty as in the other
        /// entities.
        /// </summary>
        [StringLength(10)]
        [DbField("xPurgeType")]
        public string PurgeType { get; set; }

        [StringLength(10)]
        [DbField("xPurgeTime")]
        public string PurgeTime { get; set; }

        [DbField("xPurgeDay")]
        public int? PurgeDay { get; set; }

        [DbField("xIsActive")]
        public bool? IsActive { get; set; }

        [DbField("xLastPurgeDate")]
        public DateTime? LastPurgeDate { get; set; }

        /// <summary>
        /// An int?, unlike the DateTime? NextMaskPurgeDate below.
        /// </summary>
        [DbField("xNextIntPurgeDate")]
        public int? NextIntPurgeDate { get; set; }

        [DbField("xNextMaskPurgeDate")]
        public DateTime? NextMaskPurgeDate { get; set; }

        [DbField("xPurgeDownloadOption")]
        public int PurgeDownloadOption { get; set; }
    }
}
