/*
 * Message actions, each pinned to an explicit number. The declaration order does not follow the
 * values, and 0, 8 and 14 name no member, so a default ActionType is unnamed.
 */
namespace FENNOLIN.BP {

    internal enum ActionType {
        MoveToFolder = 15,
        MoveToTrash = 16,
        DeletePermanent = 9,
        DeleteFromTrash = 3,
        ForwardToUser = 1,
        Assign = 2,
        Cancel = 4,
        Pause = 5,
        Resume = 6,
        Purge = 7,
        Resend = 10,
        RetryFailed = 11,
        Approve = 12,
        Disapprove = 13,
        RetryNotify = 17,
        RetryFailedNotify = 18,
        ResendAllNotify = 19,
        PrintLocal = 20,
        SaveAsPDF = 21,
        SaveAsTIF = 22
    }
}
