namespace FENNOLIN.BP
{
    /// <summary>
    /// What a user (or a delegate acting through a delegation profile) may do with messages.
    /// </summary>
    public class UserPreference
    {
        public bool AllowSend { get; set; }
        public bool AllowBroadcast { get; set; }
        public bool AllowPersonalFolder { get; set; }
        public bool AllowPrint { get; set; }
        public bool AllowDownload { get; set; }
        public bool AllowForward { get; set; }
        public bool AllowForwardToUser { get; set; }
        public bool AllowAssign { get; set; }
        public bool AllowApproval { get; set; }
        public bool AllowResend { get; set; }
        public bool AllowRetry { get; set; }
        public bool AllowDelete { get; set; }
        public bool AllowDeletePermanent { get; set; }
        public bool AllowMoveToTrash { get; set; }
    }
}
