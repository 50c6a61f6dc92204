using System;
using System.ComponentModel.DataAnnotations;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Msg
{
    /// <summary>
    /// One user's hold on a message (fxtb_Messages_Owners): the folder it sits in, how it was
    /// granted and its read/delete flags. UserMsgID is the key.
    /// </summary>
    public class Owner
    {
        [Key]
        [DbField("xUserMsgID")]
        public long UserMsgID { get; set; }

        [DbField("xUserID")]
        public long UserID { get; set; }

        [DbField("xDomainID")]
        public long DomainID { get; set; }

        [DbField("xMessageID")]
        public long MessageID { get; set; }

        [DbField("xGrantOwnerType")]
        public int? GrantOwnerType { get; set; }

        [DbField("xProcessSignID")]
        public int? ProcessSignID { get; set; }

        [DbField("xFolderID")]
        public long? FolderID { get; set; }

        [DbField("xIsDeleted")]
        public bool? IsDeleted { get; set; }

        [DbField("xIsPrinted")]
        public bool? IsPrinted { get; set; }

        [DbField("xGrantByUserID")]
        public long? GrantByUserID { get; set; }

        [DbField("xCrDate")]
        public DateTime? CrDate { get; set; }

        [DbField("xIsSave")]
        public bool? IsSave { get; set; }

        [DbField("xIsForwarded")]
        public bool? IsForwarded { get; set; }
    }
}
