/*
 * Holds a user's fax and email notification settings as a serializable object excluded from Entity
 * Framework mapping. Every setting apart from UserID is a string, including the size and page
 * limits, so callers read numbers and yes-or-no choices as text. Each property wraps a private
 * field whose initializer sets the default a new instance reports before anything is assigned. No
 * property carries a DbField name.
 */
using FENNOLIN.DL.DC;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace FENNOLIN.Entity.Sdk
{
    [Serializable]
    [NotMapped]
    public class UserFaxSetting
    {
        private long _UserID = 0;
        private string _CountryCode = string.Empty;
        private string _AreaCode = string.Empty;
        private string _DialPrefix = string.Empty;
        /// <summary>
        /// Both dial rules start with the same text, so a new instance reports identical prefix and
        /// suffix rules.
        /// </summary>
        private string _DialPrefixRule = "Use agent configuration only";
        private string _DialSuffix = string.Empty;
        private string _DialSuffixRule = "Use agent configuration only";
        private string _LocalCSID = string.Empty;
        private string _LocalCallerID = string.Empty;
        private string _LocalNumber = string.Empty;
        private string _DefaultSendFaxFormat = "Fax";
        private string _EmailSendNotifyFormat = "With Attachment";
        /// <summary>
        /// Numeric settings such as this size and the page limit of "100" are stored as strings.
        /// Parsing is left to the reader, and a non-numeric value is not rejected here.
        /// </summary>
        private string _EmailSendAttachMaxSize = "0";
        private string _Resolution = "Fine (201x196dpi)";
        private string _FaxHeader = string.Empty;
        private string _PageSendLimit = "100";
        /// <summary>
        /// A yes-or-no choice held as the text "Yes" rather than a bool, so comparisons must match
        /// this exact text.
        /// </summary>
        private string _AllowFaxRecvPartially = "Yes";
        private string _EmailRecvNotifyFormat = "With Attachment";
        private string _EmailRecvAttachMaxSize = "0";
        /// <summary>
        /// Defaults to the text "Admin"; the setter accepts any string, including null.
        /// </summary>
        private string _UnassignedMessageUser = "Admin";
        private string _DefaultSendCoverPage = "None";

        /// <summary>
        /// Setters store values as given, with no trimming, validation or null replacement, so
        /// assigning null overrides a default.
        /// </summary>
        public long UserID { get => _UserID; set => _UserID = value; }
        public string CountryCode { get => _CountryCode; set => _CountryCode = value; }
        public string AreaCode { get => _AreaCode; set => _AreaCode = value; }
        public string DialPrefix { get => _DialPrefix; set => _DialPrefix = value; }
        public string DialPrefixRule { get => _DialPrefixRule; set => _DialPrefixRule = value; }
        public string DialSuffix { get => _DialSuffix; set => _DialSuffix = value; }
        public string DialSuffixRule { get => _DialSuffixRule; set => _DialSuffixRule = value; }
        public string LocalCSID { get => _LocalCSID; set => _LocalCSID = value; }
        public string LocalCallerID { get => _LocalCallerID; set => _LocalCallerID = value; }
        public string LocalNumber { get => _LocalNumber; set => _LocalNumber = value; }
        public string DefaultSendFaxFormat { get => _DefaultSendFaxFormat; set => _DefaultSendFaxFormat = value; }
        public string EmailSendNotifyFormat { get => _EmailSendNotifyFormat; set => _EmailSendNotifyFormat = value; }
        public string EmailSendAttachMaxSize { get => _EmailSendAttachMaxSize; set => _EmailSendAttachMaxSize = value; }
        public string Resolution { get => _Resolution; set => _Resolution = value; }
        public string FaxHeader { get => _FaxHeader; set => _FaxHeader = value; }
        public string PageSendLimit { get => _PageSendLimit; set => _PageSendLimit = value; }
        public string AllowFaxRecvPartially { get => _AllowFaxRecvPartially; set => _AllowFaxRecvPartially = value; }
        public string EmailRecvNotifyFormat { get => _EmailRecvNotifyFormat; set => _EmailRecvNotifyFormat = value; }
        public string EmailRecvAttachMaxSize { get => _EmailRecvAttachMaxSize; set => _EmailRecvAttachMaxSize = value; }
        public string UnassignedMessageUser { get => _UnassignedMessageUser; set => _UnassignedMessageUser = value; }
        public string DefaultSendCoverPage { get => _DefaultSendCoverPage; set => _DefaultSendCoverPage = value; }
    }
}
