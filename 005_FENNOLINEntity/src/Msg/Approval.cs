/*
 * Records one approval request tied to a message: who asked, who it is assigned to, when it was
 * made and approved, a status code and two text fields.
 */
using FENNOLIN.DL.DC;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FENNOLIN.Entity.Msg
{

    public class Approval
    {
        [Key]
        [DbField("xApprovalReqID")]
        public long ApprovalReqID { get; set; }
        [DbField("xFromUserID")]
        public long FromUserID { get; set; }
        [DbField("xAssignToUserID")]
        public long AssignToUserID { get; set; }
        [DbField("xMessageID")]
        public long MessageID { get; set; }
        [DbField("xCrDate")]
        public DateTime CrDate { get; set; }
        /// <summary>
        /// Nullable, unlike CrDate, so it can be left unset.
        /// </summary>
        [DbField("xApprovedDate")]
        public DateTime? ApprovedDate { get; set; }
        [DbField("xReqStatus")]
        public int Status { get; set; }
        [StringLength(255)]
        [DbField("xDesc")]
        public string Desc { get; set; }
        [StringLength(255)]
        [DbField("xReply")]
        public string Reply { get; set; }
        /// <summary>
        /// Excluded from Entity Framework mapping and given no DbField name; it is nullable, so it
        /// may be absent.
        /// </summary>
        [NotMapped]
        public long? MessageNo { get; set; }
    }
}
