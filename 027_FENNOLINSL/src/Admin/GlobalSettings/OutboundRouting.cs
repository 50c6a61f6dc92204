/*
 * Defines the two data shapes shared by the outbound routing grid and its commands. OBRecord mixes
 * typed route values with display-only labels, while AltRecord holds every attempt field as a
 * string that the save handler converts. The save models in the commands file derive from both and
 * add the encryption flag.
 */
using System;

namespace FENNOLIN.SL.Admin.GlobalSettings
{
    /// <summary>
    /// Records of the outbound routing screens: one route (OutboundRoutingDetail) and one attempt
    /// row of a route (OutboundRouteAttemptGrid). Passwords travel encrypted.
    /// </summary>
    public partial class OutboundRouting
    {
        public class OBRecord
        {
            public int OBRouteID { get; set; }
            public int? Priority { get; set; }
            /// <summary>
            /// Display text for Priority; the route save does not copy it.
            /// </summary>
            public string PrioLabel { get; set; }
            public int? ServerType { get; set; }
            /// <summary>
            /// Filled by the grid from Localize.ServerType when the row brings none.
            /// </summary>
            public string ServerTypeLabel { get; set; }
            public int? AgentID { get; set; }
            public string AgentServerLabel { get; set; }
            public string AgentServerName { get; set; }
            public string AgentUniqueName { get; set; }
            public string ServerIP { get; set; }
            public string PortAssignMethod { get; set; }
            public string BoardID { get; set; }
            public string PortID { get; set; }
            public string RmtUsn1 { get; set; }
            /// <summary>
            /// Holds encrypted text when it comes from the grid; the save decrypts it only when
            /// IsEncrypted is set.
            /// </summary>
            public string RmtPwd1 { get; set; }
            public string RmtUsn2 { get; set; }
            public string RmtPwd2 { get; set; }
            public bool IsActive { get; set; }
            public string IsActiveLabel { get; set; }
            public bool? IsRestrict { get; set; }
            public string IsRestrictLabel { get; set; }
            /// <summary>
            /// Display only; the route save does not copy it.
            /// </summary>
            public string CrDate { get; set; }
            public string ValidDay { get; set; }
            public string ValidBeginTime { get; set; }
            public string ValidEndTime { get; set; }
            public string RouteByString { get; set; }
            /// <summary>
            /// Not copied on save; only RouteByString is.
            /// </summary>
            public string RouteByStringExpr { get; set; }
            public string InitRouteExpr1 { get; set; }
            public int? OverridePriority { get; set; }
            public bool? OverridePriorityEnable { get; set; }
            public string DialString { get; set; }
        }

        /// <summary>
        /// One attempt (alternate route) of an outbound route, as the attempt grid lists it.
        /// </summary>
        public class AltRecord
        {
            /// <summary>
            /// Kept as text; the attempt save converts it with ConvertToInt, as it does the other
            /// id and number fields here.
            /// </summary>
            public string AttemptID { get; set; }
            public string OBRouteID { get; set; }
            public string AttemptNo { get; set; }
            public string ServerType { get; set; }
            public string ServerTypeLabel { get; set; }
            public string AgentID { get; set; }
            public string ServerNameDef { get; set; }
            public string ServerIP { get; set; }
            public string PortID { get; set; }
            /// <summary>
            /// Listed in the grid but not copied by the attempt save.
            /// </summary>
            public string DialString { get; set; }
            public string RmtUsn1 { get; set; }
            public string RmtPwd1 { get; set; }
            public string RmtUsn2 { get; set; }
            public string RmtPwd2 { get; set; }
        }
    }
}
