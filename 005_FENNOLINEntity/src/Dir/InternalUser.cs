using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Dir
{
    /// <summary>
    /// A user profile addressed by internal (user-to-user) delivery. Its columns are mapped by DbField as the callers of each query need them.
    /// </summary>
    public class InternalUser
    {
        [DbField("xUserID")]
        public long UserID { get; set; }

        [DbField("xDisplayName")]
        public string DisplayName { get; set; } = string.Empty;
    }
}
