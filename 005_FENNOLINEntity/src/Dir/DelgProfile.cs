/*
 * Delegation profile owned by a user, holding a set of Allow flags as nullable bools, so each can
 * be true, false or unset. AllowSend and AllowPersonalFolder are integers rather than flags.
 * DomainID, DomainName and AllowViewImage carry DbField names yet are marked NotMapped.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Dir
{
    public class DelgProfile
    {
        [Key]
        [DbField("xProfileID")]
        public int ProfileID { get; set; }

        [DbField("xUserID")]
        public long UserID { get; set; }

        [NotMapped]
        [DbField("xDomainID")]
        public long DomainID { get; set; }

        [DbField("xCrDate")]
        public DateTime? CrDate { get; set; }

        [StringLength(100)]
        [DbField("xName")]
        public string Name { get; set; }

        [StringLength(250)]
        [DbField("xDesc")]
        public string Desc { get; set; }

        [DbField("xMoveToTrash")]
        public bool? AllowMoveToTrash { get; set; }

        [DbField("xForwardToUser")]
        public bool? AllowForwardToUser { get; set; }

        [DbField("xForwardToFax")]
        public bool? AllowForwardToFax { get; set; }

        [DbField("xPrint")]
        public bool? AllowPrint { get; set; }

        [DbField("xDownload")]
        public bool? AllowDownload { get; set; }

        /// <summary>
        /// An int? rather than a bool?, so it holds a number, not a yes or no.
        /// </summary>
        [DbField("xSend")]
        public int? AllowSend { get; set; }

        [DbField("xResendMsg")]
        public bool? AllowResendMsg { get; set; }

        [DbField("xRetryFailed")]
        public bool? AllowRetryFailed { get; set; }

        [DbField("xAssign")]
        public bool? AllowAssign { get; set; }

        [DbField("xDelete")]
        public bool? AllowDelete { get; set; }

        [DbField("xApproval")]
        public bool? AllowApproval { get; set; }

        [DbField("xTracking")]
        public bool? AllowTracking { get; set; }

        [DbField("xLastUpdateDate")]
        public DateTime? LastUpdateDate { get; set; }

        [NotMapped]
        [DbField("xDomainName")]
        public string DomainName { get; set; }

        /// <summary>
        /// A non-nullable int, so it reads 0 when never set, unlike the nullable flags.
        /// </summary>
        [DbField("xPersonalFolder")]
        public int AllowPersonalFolder { get; set; }

        #region Custom Function
        /// <summary>
        /// The Custom Function region adds display and user names that have DbField names and no
        /// NotMapped, plus DelegatorName, which has neither attribute.
        /// </summary>
        [DbField("xDisplayName")]
        public string DelgDisplayName { get; set; }

        [DbField("xUserName")]
        public string DelgUserName { get; set; }

        /// <summary>
        /// NotMapped keeps it out of the table mapping, though like the flags above it is a
        /// nullable bool.
        /// </summary>
        [NotMapped]
        [DbField("xViewImage")]
        public bool? AllowViewImage { get; set; }
        public string DelegatorName { get; set; }
        #endregion Custom Function
    }
}
