/*
 * Pairs one fax agent with a partner agent as a group row keyed by UniqRecID.
 */
using FENNOLIN.DL.DC;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FENNOLIN.Entity.Fax
{
    public class FaxAgentGroup
    {
        /// <summary>
        /// Unlike the other properties, the key names no DbField column.
        /// </summary>
        [Key]
        public int UniqRecID { get; set; }

        [DbField("xAgentID")]
        public int? AgentID { get; set; } = 0;

        [DbField("xIsActive")]
        public bool? IsActive { get; set; }

        [DbField("xPartnerAgentID")]
        public int? PartnerAgentID { get; set; }

        /// <summary>
        /// NotMapped keeps this and ServerName out of the entity model, though DbField still names
        /// a column for each.
        /// </summary>
        [NotMapped]
        [DbField("xInGroup")]
        public bool InGroup { get; set; }

        [NotMapped]
        [DbField("xServerName")]
        public string ServerName { get; set; } = string.Empty;
    }
}
