/*
 * Plain entity keyed by BLpID that adds a creator id, nullable timestamps, a name and a
 * description of up to 100 characters each, an active flag and a message type id.
 */
using FENNOLIN.DL.DC;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FENNOLIN.Entity.Cfg
{
    public class BlackListPub
    {
        [Key]
        [DbField("xBLpID")]
        public long BLpID { get; set; }

        [DbField("xCreatorID")]
        public long CreatorID { get; set; }

        [DbField("xCrDate")]
        public DateTime? CrDate { get; set; }

        [DbField("xLastChgDate")]
        public DateTime? LastChgDate { get; set; }

        [StringLength(100)]
        [DbField("xName")]
        public string Name { get; set; } = string.Empty;

        [StringLength(100)]
        [DbField("xDesc")]
        public string Desc { get; set; } = string.Empty;

        [DbField("xIsActive")]
        public bool? IsActive { get; set; } = true;

        /// <summary>
        /// New instances start with MsgTypeID 1, not 0.
        /// </summary>
        [DbField("xMsgTypeID")]
        public int MsgTypeID { get; set; } = 1;

        /// <summary>
        /// NotMapped keeps this out of the Entity Framework model, so it is neither read nor saved
        /// by it, though it still carries a DbField string.
        /// </summary>
        [NotMapped]
        [DbField("xCrByUserName")]
        public string CrByUserName { get; set; } = string.Empty;
    }
}
