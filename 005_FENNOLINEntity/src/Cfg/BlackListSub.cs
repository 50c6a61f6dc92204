/*
 * Plain entity keyed by BLsID that pairs a subscriber id with a BLpID value, plus two short code
 * fields, nullable timestamps and an active flag.
 */
using FENNOLIN.DL.DC;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FENNOLIN.Entity.Cfg
{
    public class BlackListSub
    {
        [Key]
        [DbField("xBLsID")]
        public long BLsID { get; set; }

        [DbField("xSubscriberID")]
        public long SubscriberID { get; set; }

        [DbField("xBLpID")]
        public long BLpID { get; set; }

        [DbField("xCrDate")]
        public DateTime? CrDate { get; set; }

        [DbField("xLastChgDate")]
        public DateTime? LastChgDate { get; set; }

        /// <summary>
        /// Required rejects empty strings by default, so the string.Empty default fails validation
        /// until a one- or two-character code is set; the same holds for SubscriberTermID.
        /// </summary>
        [MaxLength(2)]
        [Column(TypeName = "varchar")]
        [Required]
        [DbField("xSubscriberTypeID")]
        public string SubscriberTypeID { get; set; } = string.Empty;

        [MaxLength(2)]
        [Column(TypeName = "varchar")]
        [Required]
        [DbField("xSubscriberTermID")]
        public string SubscriberTermID { get; set; } = string.Empty;

        [DbField("xIsActive")]
        public bool? IsActive { get; set; } = true;
    }
}
