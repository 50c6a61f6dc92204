using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Msg
{
    /// <summary>
    /// An outbound message as a sender composes it (web, SDK, gateway, print driver), before it
    /// becomes a Message with its transacts.
    /// </summary>
    [NotMapped]
    public class OBMessage
    {
        public OBMessage() { }

        public OBMessage(string senderName, string senderCompName, string subject, string notes,
            bool notifySendSuccess, bool notifySendFailed, bool holdPreview, string scheduleDate, int priority,
            string billingCode, string approvalDesc, bool useDefaultNotify)
        {
            SenderName = senderName;
            SenderCompName = senderCompName;
            Subject = subject;
            Notes = notes;
            NotifySendSuccess = notifySendSuccess;
            NotifySendFailed = notifySendFailed;
            HoldPreview = holdPreview;
            ScheduleDate = scheduleDate;
            Priority = priority;
            BillingCode = billingCode;
            ApprovalDesc = approvalDesc;
            UseDefaultNotify = useDefaultNotify;
        }

        public string SenderName { get; set; } = string.Empty;
        public string SenderCompName { get; set; } = string.Empty;
        public string Subject { get; set; } = string.Empty;
        public string Notes { get; set; } = string.Empty;
        public string BillingCode { get; set; } = string.Empty;

        /// <summary>
        /// In the sender's culture and time zone; empty sends at once.
        /// </summary>
        public string ScheduleDate { get; set; } = string.Empty;

        public int Priority { get; set; }
        public bool HoldPreview { get; set; }
        public string ApprovalDesc { get; set; } = string.Empty;

        /// <summary>
        /// When true the sender's send permission decides the notifications and the three flags
        /// below are ignored.
        /// </summary>
        public bool UseDefaultNotify { get; set; } = true;
        public bool NotifySendSuccess { get; set; }
        public bool NotifySendFailed { get; set; }
        public bool NotifySendBatch { get; set; }

        /// <summary>
        /// The message this one forwards or answers; 0 for none.
        /// </summary>
        public long SourceMessageID { get; set; }

        [DbField("xMsgTypeID")]
        public int? MsgTypeID { get; set; }
    }

    /// <summary>
    /// One recipient of an OBMessage: an address, a user group or a contact group
    /// (ContactTypeID), with its read-receipt choices, notifications and tracking values.
    /// </summary>
    [NotMapped]
    public class OBRecipient
    {
        [DbField("xMsgTransactID")]
        public long TransactID { get; set; }
        [DbField("xAddressID")]
        public long AddressID { get; set; }
        [DbField("xContactID")]
        public long ContactID { get; set; }
        [DbField("xContactTypeID")]
        public int ContactTypeID { get; set; }
        [DbField("xAddressTypeID")]
        public int AddressType { get; set; }
        [DbField("xMsgCanonicalAddr")]
        public string CanonicalAddr { get; set; } = string.Empty;
        [DbField("xMsgDisplayAddr")]
        public string DisplayAddr { get; set; } = string.Empty;
        [DbField("xRecpName")]
        public string Name { get; set; } = string.Empty;
        [DbField("xRecpCompName")]
        public string CompanyName { get; set; } = string.Empty;
        public RecvType RecvType { get; set; } = RecvType.To;
        public bool IncludeRawDoc { get; set; }
        public bool IsRRSOn { get; set; }
        public bool IsRRFOn { get; set; }
        public List<OBNotify> NotifyList { get; set; } = new List<OBNotify>();

        /// <summary>
        /// When not empty, used instead of the message's tracking list for this recipient.
        /// </summary>
        public List<TrackRec> TrackRecList { get; set; } = new List<TrackRec>();
        /// <summary>
        /// The recipient as the new-message page lists it: the internal user, its place in the list,
        /// and the address book (and, for an external book, the entry's book ID and number) it came from.
        /// </summary>
        public long UserID { get; set; }
        public int Seq { get; set; }
        public int AddrBookID { get; set; }
        public string ExtAddrBookID { get; set; } = string.Empty;
        public int ExtAddrBookSeq { get; set; }
    }

    /// <summary>
    /// An extra address told of a recipient's delivery result.
    /// </summary>
    [NotMapped]
    public class OBNotify
    {
        [DbField("xAddressTypeID")]
        public int AddressTypeID { get; set; }
        [DbField("xDisplayAddress")]
        public string DisplayAddress { get; set; } = string.Empty;
        [DbField("xCanonicalAddress")]
        public string CanonicalAddress { get; set; } = string.Empty;
    }

    /// <summary>
    /// One document of an OBMessage: a stored server document (DocumentID), a file sent along
    /// (FileBytes or AttachSourcePath) or pages of an earlier message (DeselectedPages left out).
    /// </summary>
    [NotMapped]
    public class OBDocument
    {
        public DocTypes DocType { get; set; }
        public long DocumentID { get; set; }
        public string FileName { get; set; } = string.Empty;
        public byte[] FileBytes { get; set; }
        public string AttachSourcePath { get; set; } = string.Empty;
        public int StorageID { get; set; }
        public bool IsMerge { get; set; }
        public int Sequence { get; set; }
        public bool Remove1stPage { get; set; }
        public List<int> DeselectedPages { get; set; } = new List<int>();
    }

    /// <summary>
    /// What a send hands back: the new message's ID, number and MID.
    /// </summary>
    [NotMapped]
    public class OBMsgCreated
    {
        public long MessageID { get; set; }
        public long MessageNo { get; set; }
        public string MID { get; set; }
    }
}
