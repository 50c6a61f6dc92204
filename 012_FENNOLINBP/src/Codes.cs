/*
 * Collects the numeric codes the business layer works with as enum members, so callers can name a
 * value instead of writing its number. A member with an explicit value keeps it. A member without
 * one is one more than the member before it, starting from 0, so for those members the order of
 * declaration fixes the numbers.
 */
namespace FENNOLIN.BP
{
    // Codes the managers name and no other source file declares. Where the code, its
    // comments or the stored procedures show a value (folders 1001..1012 and personal folders from
    // 2000, the reset types of ResetType, the transaction states of MessageStatus, the address
    // types of AddressType) it is used; the others are numbered in the order the code names them.

    internal enum ADSyncMode { UpdatingOnly = 2, Full = 0, AddingOnly = 1 }
    internal enum ADUserDeleteHandle { Ignore = 0, Inactivation = 1, Deletion = 2 }
    internal enum ADUserInboundRouteHandle { WelsaRixInboundRouting }
    /// <summary>
    /// No member has an explicit value, so MessageDeletedPermanently is 0 and MessageRead is 21.
    /// Inserting or moving a member shifts the numbers of every member after it.
    /// </summary>
    internal enum ActionTrailType { MessageDeletedPermanently, MessageForwarded, MessageCancelled, MessagePaused, MessageResumed, MessageAssigned, MessageRetry, MessageResend, MessageRetryNotify, MessageResendNotify, FailPrintTifLocal, FailPrintPdfLocal, MessagePrintTifLocal, MessagePrintPdfLocal, MessageDownloaded, FailDownloadTif, FailDownloadPdf, MessageDownloadTif, MessageDownloadPdf, MessageViewed, MessageApproveDisapprove, MessageRead }
    internal enum AddrBookType { DOMAIN, PERSONAL, SQL, LDAP, CSV_FILE, EXCHANGE, CSV }
    internal enum AddrType { EMAIL = 1, FAX = 2, LDAP = 8, URL = 3, FILES = 5, USER = 11, T38FAX = 9 }
    internal enum BlackListType { Inbound, Fax }
    internal enum ConnTypes { OleDb, ODBC, Exchange2003WebDAV, Exchange2007WS, Exchange10WS, ExchangeOnPrem2013, ExchangeOnPrem2016_2019, ExchangeOnline, OutlookCOM }
    /// <summary>
    /// eContact = 1 is the same key that ContactTypes_Seed gives the row N'Contact' in
    /// fxtb_Contact_Types.
    /// </summary>
    internal enum ContactType { eContact = 1 }
    internal enum CounterDisp { INTEGER }
    internal enum DefinedMsgAction { DO_TRANSMIT = 1 }
    internal enum DelegatedMsgHisType { PrintMsgLocally, SaveMsgAsPDF, SaveMsgAsTif, MoveMsgToTrash, MoveMsgToFolder }
    internal enum DestinationType { User, UserDefinedTerminal }
    internal enum DocType { HTF }
    internal enum DocumentVisibility { Self = 1, Restricted = 2 }
    internal enum EndStatus { Failed = 1 }
    internal enum ErrorType { UserNotFound = 9000002 }
    internal enum ExchConnectionType { Basic }
    internal enum ExtSourceType { CSV, MDB, EX03, EX07, EX10, EX13, O365, ACS, OAuth }
    internal enum FolderFlag { Forwarded }
    internal enum FolderHist { SendDelegateMessageForward, SendDelegateMessageComposed, MessageCreated, MessageAnnotated, SplitMessage }
    internal enum GrantOwnerType { Assigned }
    /// <summary>
    /// sys_FAILED and usr_FAILED both equal 1004, so they compare equal, and Enum.GetName or
    /// ToString on 1004 may return either name.
    /// </summary>
    internal enum MessageFolder { sys_FAILED = 1004, usr_SPAM = 1012, usr_TRASH = 1007, usr_INBOX = 1001, usr_OUTBOX = 1002, usr_SENT = 1003, usr_FAILED = 1004, usr_CANCELLED = 1005, usr_HOLD = 1006, usr_UNROUTED = 1008, usr_APPROVAL = 1009 }
    internal enum MessageHistoryType { MoveToTrashFolder, MoveToFolder, MessageDeletedPermanently, MessageForwarded, MoveToCancelledList, MoveToHoldList, MoveToRenderedList, MessageRedirected, MessageResent, MessagePrintTIFLocal, MessagePrintPDFLocal, MessageDownloadTIF, MessageDownloadPDF, ApproverReply, MarkAsRead, MarkAsUnread, MessagePrintLocal, MessagePrintLocalNetwork }
    internal enum MessageType { ProcThread }
    internal enum MsgActionType { ATTACH_OWNER, FORWARD_OWNER, PAUSE, RESUME, REDIRECT_OWNER }
    internal enum MsgBoxSeq { INBOUND = 1 }
    /// <summary>
    /// The values this enum shares with MessageFolder are equal, so casting between the two keeps
    /// the folder number; Search = 1010 has no counterpart there.
    /// </summary>
    internal enum MsgFolderList { PersonalFolder = 2000, Inbox = 1001, Outbox = 1002, Sent = 1003, Failure = 1004, Cancel = 1005, Hold = 1006, Trash = 1007, Unrouted = 1008, Approval = 1009, Search = 1010, Spam = 1012 }
    internal enum MsgGroup { PRINT, OUTFAX }
    internal enum NotifyDefCode { MessageAssigned, MessageForwarded }
    internal enum NotifyResult { InternalError = 1, OK = 0 }
    internal enum OutboundError { Failure }
    internal enum RecipientType { Addr }
    internal enum RenderSourceType { Notify, Message, Document }
    internal enum RenderStatus { Close }
    internal enum ResetActionType { IMM_FORCE_RESET = 3, IMM_GEN_RESET = 1, IMM_FORCE_RESCHEDULE = 4, IMM_GEN_RESCHEDULE = 2 }
    internal enum ResumeType { JOB_ID }
    internal enum RoutePresetType { Group = 2 }
    internal enum ServerType { Fax = 1 }
    internal enum SyncStatus { FAILED = 2, COMPLETED = 1 }
    internal enum SysEntityType { DOCUMENT }
    internal enum SystemFolder { FailedArea = 1004 }
    internal enum TransactAsType { To = 0, Cc = 1, Bcc = 2 }
    /// <summary>
    /// Complete = 0, Failed = 1 and Partial = 18 are the xStatusID keys that MsgStatusType_Seed
    /// gives N'Completed', N'Failed' and N'Partial Failed'.
    /// </summary>
    internal enum TransmitStatus { Partial = 18, Complete = 0, Failed = 1 }
    internal enum UserType { USER = 1, Group = 2 }
    /// <summary>
    /// The members are declared out of numeric order, which does not matter because every one has
    /// an explicit value. Completed = 0 is also what an XsactStatus field holds before it is
    /// assigned.
    /// </summary>
    internal enum XsactStatus { Opened = 22, PreviewHold = 19, ReadyForApproval = 10, Scheduled = 6, FailedNoPermssion = 20, FailedBlackList = 2, Failed = 1, Aborted = 15, Completed = 0, RouteFailed = 21, Processing = 3 }
}
