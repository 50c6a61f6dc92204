/*
 * Plain entity keyed by an int MapID that links a DomainID to an external domain string and its
 * search string, with flags for sub-domain search and anonymous users.
 */
using System;
using System.ComponentModel.DataAnnotations;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Cfg
{
    public class EmailMap
    {
        [Key]
        [DbField("xMapId")]
        public int MapID { get; set; }

        /// <summary>
        /// Non-nullable, so a new instance holds DateTime.MinValue until set.
        /// </summary>
        [DbField("xCrDate")]
        public DateTime CrDate { get; set; }

        [DbField("xIsActive")]
        public bool? IsActive { get; set; } = true;

        [DbField("xDomainID")]
        public long? DomainID { get; set; } = 0;

        [StringLength(256)]
        [DbField("xExtDomain")]
        public string ExtDomain { get; set; } = string.Empty;

        [StringLength(256)]
        [DbField("xExtDomainSrch")]
        public string ExtDomainSearch { get; set; } = string.Empty;

        [DbField("xIsAllowSubDomainSrch")]
        public bool? IsAllowSubDomainSearch { get; set; } = false;

        [DbField("xIsAllowAnonymousUser")]
        public bool? IsAllowAnonymousUser { get; set; } = false;

        [DbField("xAnonymousUserID")]
        public long? AnonymousUserID { get; set; } = 0;

        /// <summary>
        /// The property name differs from its DbField string, and unlike the other strings here it
        /// has no length attribute.
        /// </summary>
        [DbField("xUserProfile")]
        public string AnonymousUser { get; set; } = string.Empty;
    }
}
