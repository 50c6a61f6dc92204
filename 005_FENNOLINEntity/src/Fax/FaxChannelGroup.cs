/*
 * Names a channel group by its int key ChannelGrpID and ties it to an agent through AgentID. Name
 * and description each hold at most 100 characters and start empty.
 */
using WelsaRix.Web.Localization;
using FENNOLIN.DL.DC;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace FENNOLIN.Entity.Fax
{
    public class FaxChannelGroup
    {
        [Key]
        [DbField("xChannelGrpID")]
        public int ChannelGrpID { get; set; }

        [DbField("xAgentID")]
        public int AgentID { get; set; }

        [StringLength(100)]
        [DbField("xChannelGrpName")]
        public string ChannelGrpName { get; set; } = string.Empty;

        [StringLength(100)]
        [DbField("xChannelGrpDesc")]
        public string ChannelGrpDesc { get; set; } = string.Empty;
    }
}
