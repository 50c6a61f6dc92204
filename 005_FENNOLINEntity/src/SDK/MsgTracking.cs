namespace FENNOLIN.Entity.Sdk
{
    /// <summary>
    /// A tracking field of a message: its ID, label and value.
    /// </summary>
    public class MsgTracking
    {
        public long TrackID { get; set; }
        public string TrackLabel { get; set; } = string.Empty;
        public string TrackValue { get; set; } = string.Empty;
    }
}
