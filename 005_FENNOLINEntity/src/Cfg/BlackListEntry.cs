/*
 * Plain entity with no methods: a long key BLeID, a second long BLpID, nullable creation and
 * change times, a dial string and an active flag that starts true.
 */
using FENNOLIN.DL.DC;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FENNOLIN.Entity.Cfg
{
    public class BlackListEntry
    {
        [Key]
        [DbField("xBLeID")]
        public long BLeID { get; set; }

        [DbField("xBLpID")]
        public long BLpID { get; set; }

        [DbField("xCrDate")]
        public DateTime? CrDate { get; set; }

        [DbField("xLastChgDate")]
        public DateTime? LastChgDate { get; set; }

        /// <summary>
        /// Column stores the dial string as non-Unicode varchar of at most 100 characters.
        /// </summary>
        [MaxLength(100)]
        [Column(TypeName = "varchar")]
        [DbField("xDialString")]
        public string DialString { set; get; } = string.Empty;

        [DbField("xIsActive")]
        public bool? IsActive { set; get; } = true;
    }
}
