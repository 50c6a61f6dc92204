namespace FENNOLIN.SL.User.Search
{
    /// <summary>
    /// The actions the search results page runs on the selected messages; the numbers are the
    /// message action codes of the message list and viewer (MsgFolderTroggler).
    /// </summary>
    public enum DirCommandCode
    {
        cc_MoveToTrash = 100,
        cc_DeletePermanently = 102,
        cc_ForwardMsgNoNotify = 103,
        cc_ResendMsg = 104,
        cc_RetryFailMsg = 105,
        cc_CancelMsg = 106,
        cc_HoldMsg = 107,
        cc_ReleaseMsg = 108,
        cc_AssignMsg = 111,
        cc_ReReleaseMsg = 114,
        cc_ResendNotification = 118,
        cc_ResetRendering = 125
    }
}
