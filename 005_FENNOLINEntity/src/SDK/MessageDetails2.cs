namespace FENNOLIN.Entity.Sdk
{
    /// <summary>
    /// A user's copy of a message as the SDK reports it, read by message and user or by user message ID. Its columns are mapped by DbField as the callers of each query need them.
    /// </summary>
    public class MessageDetails2
    {
        /// <summary>
        /// The user who owns this copy of the message.
        /// </summary>
        [FENNOLIN.DL.DC.DbField("xUserID_MsgOwners")]
        public long UserID_MsgOwners { get; set; }

        /// <summary>Whether that owner has opened it.</summary>
        [FENNOLIN.DL.DC.DbField("xIsRead")]
        public bool IsRead { get; set; }
    }
}
