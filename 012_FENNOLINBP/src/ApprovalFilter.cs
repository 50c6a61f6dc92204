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
        // The service layer's (027) approval view filters: All is every state; the others name
        // views the stored procedure does not filter on.
        All = Everything,
        History,
        Today,
        Week,
        Month
    }
}
