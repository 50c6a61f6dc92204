using System;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Msg
{
    /// <summary>
    /// One delivery of a message to one address (fxtb_Messages_Transacts), or a notification
    /// hanging off one (IsNotifyTransaction, ParentTransactID).
    /// </summary>
    public class Transact
    {
        /// <summary>
        /// Extra values passed between the steps of a send (e.g. RRS, RRF, MSS, MSF, NotifyType);
        /// not stored.
        /// </summary>
        [NotMapped]
        [DbField("AdditionalInfo")]
        public NameValueCollection AdditionalInfo { get; set; }

        [Key]
        [DbField("xMsgTransactID")]
        public long TransactID { get; set; }

        [DbField("xMessageID")]
        public long MessageID { get; set; }

        [DbField("xMsgTransactSeq")]
        public int? Seq { get; set; }

        [DbField("xCrDate")]
        public DateTime CrDate { get; set; }

        [DbField("xTemplateID")]
        public long? TemplateID { get; set; }

        [DbField("xTransactStatus")]
        public int? Status { get; set; }

        [DbField("xMsgCompleteDate")]
        public DateTime? CompleteDate { get; set; }

        /// <summary>
        /// To, Cc or Bcc, held as the number in text.
        /// </summary>
        [DbField("xTransactAsTypeID")]
        public string TransactAsTypeID { get; set; } = string.Empty;

        [DbField("xRecpCompName")]
        public string RecpCompName { get; set; } = string.Empty;

        [DbField("xRecpName")]
        public string RecpName { get; set; } = string.Empty;

        [DbField("xMsgDisplayAddr")]
        public string DisplayAddr { get; set; } = string.Empty;

        [DbField("xMsgCanonicalAddr")]
        public string CanonicalAddr { get; set; } = string.Empty;

        [DbField("xAddrFormatType")]
        public string AddrFormatType { get; set; }

        [DbField("xAddressTypeID")]
        public int AddressTypeID { get; set; }

        [DbField("xIncludeRawDoc")]
        public bool? IncludeRawDoc { get; set; }

        [DbField("xIsNotifyTransaction")]
        public bool? IsNotifyTransaction { get; set; }

        [DbField("xParentMsgTransactID")]
        public long? ParentTransactID { get; set; }

        [DbField("xLocalCSID")]
        public string LocalCSID { get; set; }

        [DbField("xFaxCleansedAddr")]
        public string FaxCleansedAddr { get; set; } = string.Empty;

        [DbField("xFaxDialString")]
        public string FaxDialString { get; set; } = string.Empty;

        [DbField("xDocumentID")]
        public long? DocumentID { get; set; }

        [DbField("xProcessSignID")]
        public int? ProcessSignID { get; set; }

        [DbField("xNotifyID")]
        public long? NotifyID { get; set; }

        [DbField("xNotifyUserID")]
        public long? NotifyUserID { get; set; }

        [DbField("xNotifyDomainID")]
        public long? NotifyDomainID { get; set; }

        [DbField("xNotifyByUserID")]
        public long? NotifyByUserID { get; set; }

        [DbField("xIsPrinted")]
        public bool? xIsPrinted { get; set; }

        [DbField("xIsSave")]
        public bool? xIsSave { get; set; }

        #region Not stored in the transact table
        /// <summary>
        /// The sending user and domain, read from joined rows.
        /// </summary>
        [NotMapped]
        [DbField("xUserID")]
        public long UserID { get; set; }

        [NotMapped]
        [DbField("xDomainID")]
        public long DomainID { get; set; }

        /// <summary>
        /// The notification definition (e.g. MSS, MSF, RRS, RRF) of a notify transact.
        /// </summary>
        [NotMapped]
        [DbField("xNotifyDefCode")]
        public string NotifyDefCode { get; set; } = string.Empty;
        #endregion
    }
}
