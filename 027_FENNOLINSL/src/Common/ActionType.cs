/*
 * Numeric codes for the actions that can be requested on messages and views.
 */
namespace FENNOLIN.SL.Common
{
    public enum ActionType
    {
        /// <summary>
        /// Values are set explicitly and are not contiguous: a few small numbers, a block from 100
        /// to 126, and the Filter members from 200 to 204. Integer casts depend on these numbers,
        /// so a new member needs a number not already used.
        /// </summary>
        New = 0,
        Broadcast = 1,
        MovetoTrash = 100,
        Refresh = 3,
        MarkAsRead = 121,
        MarkAsUnread = 122,
        ForwardUser = 103,
        Forward = 115,
        PrintLocal = 109,
        PrintNetwork = 110,
        RetryFailDelivery = 105,
        RetryFailNoti = 114,
        SaveAsPDF = 116,
        SaveAsTIFF = 117,
        Move = 7,
        Cancel = 106,
        Pause = 107,
        Resume = 108,
        Resend = 104,
        DeleteMessage = 101,
        Assign = 111,
        FilterAll = 200,
        FilterAwaiting = 201,
        FilterApproved = 202,
        FilterDisapproved = 203,
        FilterCancelled = 204,
        Approve = 112,
        DisApprove = 113,
        NotSpam = 124,
        DeletePermanently = 102,
        Interval = 5,
        ViewHistory = 6,
        ViewContent = 4,
        ResendAllNoti = 118,
        Split = 125,
        Reset = 126,
    }
}
