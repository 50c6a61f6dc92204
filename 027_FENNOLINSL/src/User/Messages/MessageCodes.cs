namespace FENNOLIN.SL.User.Messages
{
    /// <summary>
    /// The message actions the message list sends as its command; the codes are those the
    /// message viewer takes (100 move to trash … 124 restore to inbox; 110 print to network,
    /// 112/113 approve/disapprove are handled apart). Reset to rendering has no viewer code
    /// and takes the next free one.
    /// </summary>
    public static class MsgFolderTroggler
    {
        public const int USER_MSG_MOVE_TO_TRASH = 100;
        public const int USER_MSG_DELETE = 101;
        public const int USER_MSG_DELETE_PERMANENT = 102;
        public const int USER_MSG_FORWARD = 103;
        public const int USER_MSG_RESEND_FROM_CURRENT = 104;
        public const int USER_MSG_RETRY_FAILED_DELIVERY = 105;
        public const int USER_MSG_CANCEL = 106;
        public const int USER_MSG_PAUSE = 107;
        public const int USER_MSG_RESUME = 108;
        public const int USER_MSG_ASSIGN = 111;
        public const int USER_MSG_RETRY_FAILED_NOTI = 114;
        public const int USER_MSG_RESEND_ALL_NOTI = 118;
        public const int USER_MARK_READ = 121;
        public const int USER_MARK_UNREAD = 122;
        public const int USER_MSG_MOVE_TO_INBOX = 124;
        public const int USER_MSG_RESET_TO_RENDERING = 125;
    }

    /// <summary>
    /// The message folders the viewer tells apart (the system folder IDs of the message list).
    /// </summary>
    public enum Folders
    {
        All = 1000,
        IncomingMessages = 1001,
        Queue = 1002,
        Sent = 1003,
        Failed = 1004,
        CreateMessages = 1005,
        Paused = 1006,
        Trash = 1007,
        MessageApproval = 1011,
        SPAM = 1012
    }

    /// <summary>
    /// Folders a message is moved to by ID; restoring a message as new puts it back in the inbox (1001).
    /// </summary>
    public static class ViewType
    {
        public const int InboxFailed = 1001;
    }
}

namespace FENNOLIN.SL.User.Messages
{
    /// <summary>
    /// Approval states of a message (xApprovalStatusID) the approval page tells apart; 10 is
    /// "awaiting approval" (Localize.ApprovalStatus).
    /// </summary>
    public static class enMsgApprovalStatus
    {
        public const int AwaitingApproval = 10;
    }

    /// <summary>
    /// Message types (xMsgTypeID) the tracking page tells apart: received messages (2, inbound)
    /// get their tracking keys entered by hand.
    /// </summary>
    public static class enMessageType
    {
        public const int Manual = 2;
    }
}
