/*
 * Links a DID pool entry to an assignee, with an assignee type, and to an inbound route; all five
 * properties carry Key, so they form one composite key.
 */
using System.ComponentModel.DataAnnotations;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Cfg
{
    public class FaxNumber
    {
        [Key]
        [DbField("xID")]
        public long ID { get; set; }
        [Key]
        [DbField("xDIDPoolID")]
        public long DIDPoolID { get; set; }
        [Key]
        [DbField("xAssigneeType")]
        public int AssigneeType { get; set; }
        [Key]
        [DbField("xAssignee")]
        public long Assignee { get; set; }
        [Key]
        [DbField("xInboundRouteID")]
        public int InboundRouteID { get; set; }
    }
}
