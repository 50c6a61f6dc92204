/*
 * Message states are numbered by position from 0 (Completed) to 24 (Resume). Purged is pinned to
 * 26, so Deleted is 27, UnauthorizedDestination 28 and ExceedPageLimit 29. PartialComplete is
 * pinned to 31, so 25 and 30 name no member.
 */
namespace FENNOLIN.BP {

    public enum MessageStatus {
        Completed,
        Failed,
        Blocked,
        Processing,
        ReAttempting,
        InQueue,
        InSchedule,
        Sending,
        Receiving,
        Rendering,
        AwaitingApproval,
        Approved,
        Disapproved,
        OnHoldSchedule,
        OnHoldQueue,
        Cancelled,
        RenderingFailed,
        Uploading,
        PartialFailed,
        OnHoldMessage,
        NoPermission,
        ForcedToStopByAgent,
        InRenderQueue,
        Pause,
        Resume,
        Purged = 26,
        Deleted,
        UnauthorizedDestination,
        ExceedPageLimit,
        PartialComplete=31,
        
    }
}
