/*
 * Defines the Message entity, one record of a sent message. DbField attributes pair its properties
 * with column names, and Entity Framework annotations mark the key, string lengths and a property
 * left out of the model. The constructor gives each new instance its own MID, and initializers set
 * non-null defaults so an unsaved object starts in a known state.
 */
namespace FENNOLIN.Entity.Msg
{
    using FENNOLIN.DL.DC;
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    /// <summary>
    ///  All Send Message: FTM, CoPilot, Outbound Fax, PDL
    /// </summary>
    public class Message
    {
        public Message()
        {
            // Format "N" yields 32 hex digits with no hyphens, which fits the StringLength(32)
            // limit on MID.
            MID = Guid.NewGuid().ToString("N"); // removed '-'
        }

        /// <summary>
        /// NotMapped keeps this collection out of the Entity Framework model even though DbField
        /// still names a column. It has no initializer, so it is null until assigned.
        /// </summary>
        [NotMapped]
        [DbField("AdditionalInfo")]
        public NameValueCollection AdditionalInfo { get; set; }

        [Key]
        [DbField("xMessageID")]
        public long MessageID { get; set; }

        [DbField("xMsgTypeID")]
        public int? MsgTypeID { get; set; } = 1;

        [DbField("xMsgNo")]
        public long MessageNo { get; set; }

        public long xMsgRefNo { get; set; }

        [DbField("xFolderID")]
        public int? FolderID { get; set; } = 0;

        [DbField("xIsViewable")]
        public bool IsViewable { get; set; } = true;

        /// <summary>
        /// This is non-nullable, so it reads DateTime.MinValue until set. By contrast, CompleteDate
        /// is nullable.
        /// </summary>
        [DbField("xCrDate")]
        public DateTime CrDate { get; set; }

        [DbField("xScheduleDate")]
        public DateTime ScheduleDate { get; set; }

        [StringLength(200)]
        [DbField("xSenderCompName")]
        public string SenderCompName { get; set; } = string.Empty;

        [StringLength(100)]
        [DbField("xSenderName")]
        public string SenderName { get; set; } = string.Empty;

        [StringLength(255)]
        [DbField("xSubject")]
        public string Subject { get; set; } = string.Empty;

        [StringLength(1000)]
        [DbField("xNote")]
        public string Note { get; set; } = string.Empty;

        [StringLength(4000)]
        [DbField("xOverflowNote")]
        public string OverflowNote { get; set; } = string.Empty;

        [StringLength(256)]
        [DbField("xBillingCode")]
        public string BillingCode { get; set; } = string.Empty;

        [DbField("xDomainID")]
        public long DomainID { get; set; }

        [DbField("xUserID")]
        public long UserID { get; set; }

        [DbField("xWithMergeDoc")]
        public bool? WithMergeDoc { get; set; } = false;

        /// <summary>
        /// Unlike the other strings here, it has no initializer and starts as null.
        /// </summary>
        [StringLength(500)]
        [DbField("xAttachStoragePath")]
        public string AttachStoragePath { get; set; }

        [DbField("xCompleteDate")]
        public DateTime? CompleteDate { get; set; }

        [DbField("xIsPause")]
        public bool? IsPause { get; set; }

        [DbField("xIsPurge")]
        public bool? IsPurge { get; set; }

        [DbField("xPriority")]
        public int? Priority { get; set; } = 0;

        [DbField("xStorageID")]
        public int? StorageID { get; set; }

        /// <summary>
        /// Like xMsgRefNo, this property and the three below carry no DbField attribute, so they
        /// are not paired with a column name.
        /// </summary>
        public int? xPreSetAgentID { get; set; }

        public byte? xPreSetType { get; set; }

        public int? xPreSetValue { get; set; }

        public int? xExtDownloadCount { get; set; }

        [StringLength(2000)]
        [DbField("xExchRefCode")]
        public string ExchRefCode { get; set; } = string.Empty;

        [StringLength(32)]
        public string MID { get; set; }

        [DbField("xTagName")]
        public string TagName { get; set; }

        /// <summary>
        /// This defaults to 0 rather than null, so a new message shows a zero source id until one
        /// is set.
        /// </summary>
        [DbField("xSourceMessageID")]
        public long? SourceMessageID { get; set; } = 0;
    }
}
