using FENNOLIN.Entity.Msg;
using System.Collections.Generic;

namespace FENNOLIN.SL.User.New
{
    /// <summary>
    /// The broadcast page's recipients: one Record per row of its recipient grid (RecpGridData),
    /// read by Send into OBRecipient values.
    /// </summary>
    public sealed class BroadcastContact
    {
        public class Record
        {
            public string CompanyName { get; set; } = string.Empty;
            public string DisplayName { get; set; } = string.Empty;
            public string DisplayAddress { get; set; } = string.Empty;
            public string CanonicalAddress { get; set; } = string.Empty;
            public string NotifyAddr { get; set; } = string.Empty;
            public string AddressTypeID { get; set; }
            public string ContactTypeID { get; set; }
            public string AddressID { get; set; }
            public bool IsRRSOn { get; set; }
            public bool IsRRFOn { get; set; }
            public List<TrackRec> TrackRecList { get; set; }
        }
    }
}
