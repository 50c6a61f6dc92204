namespace FENNOLIN.BP {

    /// <summary>
    /// Everything is 0 and is the default, so an unset filter selects every approval state.
    /// </summary>
    public enum ApprovalFilter {
        Everything,
        Awaiting,
        Approved,
        Disapproved,
        Cancelled
    }
}
