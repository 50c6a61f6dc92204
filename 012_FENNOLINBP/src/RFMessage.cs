using System.Collections.Generic;
using FENNOLIN.Entity.Msg;

namespace FENNOLIN.BP
{
    /// <summary>
    /// A message loaded again to be resent or forwarded from the new-message page.
    /// </summary>
    public class RFMessage
    {
        public long MessageID { get; set; }
        public bool IsResend { get; set; }
        public bool RecvForward { get; set; }
        public OBMessage Message { get; set; }
        public List<OBRecipient> RecipientList { get; set; } = new List<OBRecipient>();
        public List<OBDocument> DocumentList { get; set; } = new List<OBDocument>();
        public List<TrackRec> TrackRecList { get; set; } = new List<TrackRec>();
    }
}
