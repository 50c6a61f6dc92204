/*
 * Progress filters: All is 0, and the last two split states by whether work is ongoing.
 */
namespace FENNOLIN.BP {

    public enum StatusType {
        All,
        Initiate,
        RenderQueue,
        Rendering,
        Sending,
        AwaitingApproval,
        Complete,
        NotInProgress,
        StillInProgress
    }
}
