using System;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Fax
{
    /// <summary>
    /// A custom dial rule of a fax agent: a dial string matched and replaced or appended to.
    /// </summary>
    public class AgentCustomRule
    {
        [DbField("xCustomID")]
        public int CustomID { get; set; }

        [DbField("xAgentID")]
        public int AgentID { get; set; }

        [DbField("xChannelID")]
        public int ChannelID { get; set; }

        [DbField("xDialString")]
        public string DialString { get; set; } = string.Empty;

        [DbField("xReplaceWith")]
        public string ReplaceWith { get; set; } = string.Empty;

        [DbField("xAppendWith")]
        public string AppendWith { get; set; } = string.Empty;

        [DbField("xIsActive")]
        public bool IsActive { get; set; }

        [DbField("xSeq")]
        public int Seq { get; set; }
    }
}
