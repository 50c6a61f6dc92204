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

        /// <summary>
        /// Transmits made so far for the transaction, and its preset agent routing (type and value).
        /// </summary>
        [DbField("xCurrAttemptCount")]
        public int CurrAttemptCount { get; set; }

        [DbField("xPresetType")]
        public int PresetType { get; set; }

        [DbField("xPresetValue")]
        public int PresetValue { get; set; }

        [DbField("xIsFaxPoolingOn")]
        public bool IsPoolingOn { get; set; }
    }
}
