namespace FENNOLIN.BP
{
    /// <summary>
    /// What a user (or a delegate acting through a delegation profile) may do with messages.
    /// </summary>
    public class UserPreference
    {
        public bool AllowSend { get; set; }
        public bool AllowBroadcast { get; set; }
        /// <summary>
        /// The personal folder level of a delegation profile (0 none); 2 for the user's own messages.
        /// </summary>
        public int AllowPersonalFolder { get; set; }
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
        public bool AllowViewImage { get; set; }

        /// <summary>
        /// The format messages are printed or saved in (USER.PREFER.PRINT.SAVE.FORMAT of the user).
        /// </summary>
        public string PrintSaveFormat { get; set; } = string.Empty;

        /// <summary>
        /// Whether the viewer shows the image tab; the viewer sets it.
        /// </summary>
        public bool ShowImageTab { get; set; } = true;
    }
}
