/*
 * Describes one route record keyed by OBRouteID, with priority and override priority, server type,
 * agent, server address, board and port choice, two username and password pairs, and a validity
 * window. The stored passwords are byte arrays, while the NotMapped RemotePassword1X and
 * RemotePassword2X strings sit beside them, and nothing in this class converts between the two
 * forms. The other NotMapped members carry display labels and expressions.
 */
using System;
using WelsaRix.Web.Localization;
using FENNOLIN.DL.DC;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace FENNOLIN.Entity.Fax
{
    public class OBRoute
    {
        [Key]
        [DbField("xOBRouteID")]
        public int OBRouteID { get; set; }

        /// <summary>
        /// Priority and OverridePriority both start at 60 and the override starts disabled, so a
        /// new route begins with equal values and the override off.
        /// </summary>
        [DbField("xPriority")]
        public int? Priority { get; set; } = 60;

        /// <summary>
        /// ServerType starts at 1 here, while OBRouteAttempt starts its own at 0.
        /// </summary>
        [DbField("xServerType")]
        public int? ServerType { get; set; } = 1;

        [DbField("xAgentID")]
        public int? AgentID { get; set; } = 0;

        [StringLength(50)]
        [DbField("xServerIP")]
        public string ServerIP { get; set; } = string.Empty;

        [StringLength(15)]
        [DbField("xPortAssignMethod")]
        public string PortAssignMethod { get; set; } = string.Empty;

        [StringLength(50)]
        [DbField("xBoardID")]
        public string BoardID { get; set; } = string.Empty;

        /// <summary>
        /// A string of at most five characters that starts as "0", not as empty.
        /// </summary>
        [StringLength(5)]
        [DbField("xPortID")]
        public string PortID { get; set; } = "0";

        [DbField("xRmtPwd1")]
        public byte[] RemotePassword1 { get; set; }

        [DbField("xRmtPwd2")]
        public byte[] RemotePassword2 { get; set; }

        [DbField("xIsActive")]
        public bool IsActive { get; set; } = true;

        [DbField("xIsRestrict")]
        public bool? IsRestrict { get; set; } = false;

        /// <summary>
        /// CrDate carries neither a DbField name nor a NotMapped attribute, unlike the CrDate
        /// properties on IBRoute and OBRouteAttempt, which both have DbField names.
        /// </summary>
        public DateTime CrDate { get; set; }

        [StringLength(15)]
        [DbField("xValidDay")]
        public string ValidDay { get; set; } = string.Empty;

        [StringLength(5)]
        [DbField("xValidBeginTime")]
        public string ValidBeginTime { get; set; } = string.Empty;

        [StringLength(5)]
        [DbField("xValidEndTime")]
        public string ValidEndTime { get; set; } = string.Empty;

        /// <summary>
        /// RouteByString allows up to 1000 characters here, against 4000 on IBRoute.
        /// </summary>
        [StringLength(1000)]
        [DbField("xRouteByString")]
        public string RouteByString { get; set; } = string.Empty;

        [StringLength(100)]
        [DbField("xRmtUsn1")]
        public string RemoteUsername1 { get; set; } = string.Empty;

        /// <summary>
        /// The DbField names RmtPwd1 and RmtPwd2 lack the x prefix used by the other names, and
        /// these two properties are kept out of the Entity Framework model.
        /// </summary>
        [NotMapped]
        [DbField("RmtPwd1")]
        public string RemotePassword1X { get; set; } = string.Empty;

        [StringLength(100)]
        [DbField("xRmtUsn2")]
        public string RemoteUsername2 { get; set; } = string.Empty;

        [NotMapped]
        [DbField("RmtPwd2")]
        public string RemotePassword2X { get; set; } = string.Empty;

        [DbField("xOverridePriority")]
        public int? OverridePriority { get; set; } = 60;

        [DbField("xOverridePriorityEnable")]
        public bool? OverridePriorityEnable { get; set; } = false;

        /// <summary>
        /// DialString also carries neither attribute and starts empty.
        /// </summary>
        public string DialString { get; set; } = string.Empty;

        [NotMapped]
        [DbField("xAgentServerLabel")]
        public string AgentServerLabel { get; set; } = string.Empty;

        [NotMapped]
        [DbField("xAgentServerName")]
        public string AgentServerName { get; set; } = string.Empty;

        [NotMapped]
        [DbField("xAgentUniqueName")]
        public string AgentUniqueName { get; set; } = string.Empty;

        [NotMapped]
        [DbField("xInitRouteExpr1")]
        public string InitRouteExpr1 { get; set; } = string.Empty;

        [NotMapped]
        [DbField("xIsActiveLabel")]
        public string IsActiveLabel { get; set; } = string.Empty;

        [NotMapped]
        [DbField("xIsRestrictLabel")]
        public string IsRestrictLabel { get; set; } = string.Empty;

        [NotMapped]
        [DbField("xPrioLabel")]
        public string PrioLabel { get; set; } = string.Empty;

        [NotMapped]
        [DbField("xRouteByStringExpr")]
        public string RouteByStringExpr { get; set; } = string.Empty;

        [NotMapped]
        [DbField("xServerTypeLabel")]
        public string ServerTypeLabel { get; set; } = string.Empty;
    }
}
