namespace FENNOLIN.SL.Admin
{
    // Codes the Admin pages post with their requests, declared nowhere else; each takes the numbers
    // in the order its handler tests them, from 1 (0 where "none" is a choice).

    /// <summary>
    /// Bulk actions of the message search page (SearchMessages.ActionCommandHandler).
    /// </summary>
    public enum AdminActions
    {
        Delete = 1,
        PermanentlyDelete = 2,
        Cancel = 3,
        Pause = 4,
        Resume = 5,
        Resend = 6,
        RetryFailure = 7,
        RetryFailNotify = 8,
        Forward = 9,
        Assign = 10,
        ResendFailNotify = 11,
        ResetOwnership = 12
    }

    /// <summary>
    /// Actions of the message queue page (MessageQueue); the Remove forms take the item off the queue.
    /// </summary>
    public enum MessageQueueAction
    {
        Cancel = 111,
        Pause = 112,
        Resume = 113,
        Purge = 114,
        Reschedule = 115,
        Reset = 116,
        RescheduleRemove = 117,
        ResetRemove = 118
    }

    /// <summary>
    /// Who holds a fax number (xAssigneeType of fxtb_FaxNumbers).
    /// </summary>
    public enum FaxNumberAssignee
    {
        Unassigned = 0,
        Group = 1,
        ExtensionHolder = 2
    }

    /// <summary>
    /// External address book connections (xConnectionType, numbered as 012's ExtSourceType: CSV 0,
    /// MDB 1, Exchange 2003 2 …, OAuth 8). Below Exchange a book is read through a connection
    /// string and query; Exchange 2003 alone has forms-based sign-in; Google signs in by OAuth.
    /// </summary>
    public enum ConnectionTypeEnum
    {
        Exchange = 2,
        Google = 8
    }

    /// <summary>
    /// xAddressTypeID of a user's addresses (numbers of FENNOLIN.Entity.Types.AddressType: HTTP 3,
    /// FTP 4 read by the URL parser, FILE 5, PRINTER 6, mobile 7 for SMS, CSID 12 for the caller id).
    /// </summary>
    public enum EnumAddressType
    {
        EMAIL = 1,
        HTTP = 3,
        HTTPS = 4,
        FILE = 5,
        PRINTER = 6,
        SMS = 7,
        SMS_BROADCAST = 8,
        CALLER_ID = 12
    }

    public static class Tools
    {
        /// <summary>
        /// The button a settings page was saved with; only values between Default and Cancel save.
        /// </summary>
        public enum KeyType
        {
            Default = 0,
            Apply = 1,
            ApplyToAll = 2,
            Cancel = 3
        }
    }

    public static class Constant
    {
        public static class Delg
        {
            /// <summary>
            /// What a delegate may send for the delegator (labels SendLabel1, SendLabel2).
            /// </summary>
            public enum ProfileSend
            {
                NewMessage = 1,
                NewAndForwardedMessage = 2
            }

            /// <summary>
            /// Which of the delegator's messages a delegate sees (PersonalFolderLabel1, 2).
            /// </summary>
            public enum ProfileFolder
            {
                AllMessages = 1,
                AssignedMessagesAll = 2
            }
        }
    }
}

namespace FENNOLIN.BL.Enum
{
    /// <summary>
    /// Address kinds of a contact's address form (ManageUser), numbered as
    /// FENNOLIN.Entity.Types.AddressType: Http and Https are the HTTP and FTP URLs, Ftp the file
    /// share (server, path, logon), Telco_SMS the mobile number, Telco the raw fax number.
    /// </summary>
    public enum AddressTypes
    {
        Email = 1,
        Fax = 2,
        Http = 3,
        Https = 4,
        Ftp = 5,
        Printer = 6,
        Telco_SMS = 7,
        Telco = 9,
        Phone = 10
    }
}

namespace FENNOLIN.BL
{
    public static class HitLogType
    {
        /// <summary>
        /// xActionID of the action trail (fxtb_ActionTrail_Refs): 320 is the User group's "Update User".
        /// </summary>
        public enum Action
        {
            Users = 320
        }
    }
}
