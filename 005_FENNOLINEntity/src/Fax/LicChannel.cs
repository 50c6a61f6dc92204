using System;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Fax
{
    /// <summary>
    /// Whether one fax channel holds a licence.
    /// </summary>
    public class LicChannel
    {
        [DbField("xChannelID")]
        public int ChannelID { get; set; }

        [DbField("xChannelLic")]
        public bool IsLicensed { get; set; }

        [DbField("xAgentID")]
        public int AgentID { get; set; }
    }
}
