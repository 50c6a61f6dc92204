using System;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Fax
{
    /// <summary>
    /// Where a transmission is sent: the agent, its address, and the board and port.
    /// </summary>
    public class RouteResult
    {
        [DbField("xAgentID")]
        public int AgentID { get; set; }

        [DbField("xServerIP")]
        public string ServerIP { get; set; } = string.Empty;

        [DbField("xModuleNo")]
        public string BoardID { get; set; } = string.Empty;

        [DbField("xPortNo")]
        public int PortNo { get; set; }
    }
}
