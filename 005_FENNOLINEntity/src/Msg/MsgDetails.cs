using System;
using System.Collections.Generic;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Msg
{
    /// <summary>
    /// A message with its sender, status and counts, read for the message viewers. Its columns are mapped by DbField as the callers of each query need them.
    /// </summary>
    public class MsgDetails
    {
        [DbField("xMessageID")]
        public long MessageID { get; set; }

        [DbField("xMsgNo")]
        public long MessageNo { get; set; }

        [DbField("xMsgTypeID")]
        public int MessageTypeID { get; set; }

        [DbField("xMsgStatusID")]
        public int StatusID { get; set; }

        [DbField("xStorageID")]
        public int StorageID { get; set; }

        [DbField("xImagePath")]
        public string ImagePath { get; set; } = string.Empty;

        /// <summary>
        /// ImagePath under its store, encrypted for the viewer; not stored.
        /// </summary>
        public string ExtImagePath { get; set; } = string.Empty;

        public List<BarCode> BarCodeList { get; set; } = new List<BarCode>();

        /// <summary>
        /// The owner, when and by whom (a delegate) it was sent, its approval state and approvers
        /// (comma-separated), and its number of documents.
        /// </summary>
        [DbField("xUserID")]
        public long UserID { get; set; }

        [DbField("xCrDate")]
        public System.DateTime CreateDate { get; set; }

        [DbField("xSentBy")]
        public string SentBy { get; set; } = string.Empty;

        [DbField("xApprovalStatusID")]
        public int ApprovalStatusID { get; set; }

        [DbField("xApprovalReqList")]
        public string ApprovalReqList { get; set; } = string.Empty;

        [DbField("xDocCount")]
        public int DocumentCount { get; set; }

        [DbField("xTrackRecCount")]
        public int TrackRecCount { get; set; }

        /// <summary>
        /// The approval asked for (its description), who answered it (name and ID), the answer, and
        /// the name of the user the message is from.
        /// </summary>
        [DbField("xApprovalDesc")]
        public string ApprovalDesc { get; set; } = string.Empty;

        [DbField("xApprovalBy")]
        public string ApprovalBy { get; set; } = string.Empty;

        [DbField("xApprovalByUserID")]
        public long ApprovalByUserID { get; set; }

        [DbField("xApprovalReply")]
        public string ApprovalReply { get; set; } = string.Empty;

        [DbField("xFromUser")]
        public string FromUser { get; set; } = string.Empty;

        /// <summary>
        /// Read by the message viewers (027): the folder, texts, status (text of the info query
        /// and of the details query), dates, owner names and transaction counts.
        /// </summary>
        [DbField("xFolderID")]
        public int FolderID { get; set; }

        [DbField("xSubject")]
        public string Subject { get; set; } = string.Empty;

        [DbField("xNote")]
        public string Note { get; set; } = string.Empty;

        [DbField("xOverflowNote")]
        public string OverflowNote { get; set; } = string.Empty;

        [DbField("xTagName")]
        public string SourceTag { get; set; } = string.Empty;

        [DbField("xBillingCode")]
        public string BillingCode { get; set; } = string.Empty;

        [DbField("xTrackValue")]
        public string TrackValue { get; set; } = string.Empty;

        [DbField("xMsgStatus")]
        public string StatusText { get; set; } = string.Empty;

        [DbField("xStatus")]
        public string Status { get; set; } = string.Empty;

        [DbField("xScheduleDate")]
        public DateTime ScheduleDate { get; set; }

        [DbField("xCompleteDate")]
        public DateTime CompleteDate { get; set; }

        [DbField("xOwnerUserName")]
        public string OwnerUserName { get; set; } = string.Empty;

        [DbField("xOwnerDomainName")]
        public string OwnerDomainName { get; set; } = string.Empty;

        [DbField("xTransactCount")]
        public int TransactCount { get; set; }

        [DbField("xComplCount")]
        public int CompleteCount { get; set; }

        [DbField("xProcessCount")]
        public int ProcessCount { get; set; }

        [DbField("xFailCount")]
        public int FailedCount { get; set; }
    }
}
