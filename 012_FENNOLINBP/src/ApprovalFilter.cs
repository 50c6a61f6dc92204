namespace FENNOLIN.BP {

    /// <summary>
    /// Everything is 0 and is the default, so an unset filter selects every approval state.
    /// </summary>
    public enum ApprovalFilter {
        Everything,
        Awaiting,
        Approved,
        Disapproved,
        Cancelled,
        // The service layer's (027) approval view filters that the stored procedure does not filter on.
        History,
        Today,
        Week,
        Month
    }
}
