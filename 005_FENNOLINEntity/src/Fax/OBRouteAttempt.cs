/*
 * Records one numbered attempt for a route, keyed by AttemptID and holding an OBRouteID value and
 * an AttemptNo. It repeats OBRoute's server, board, port and credential fields and adds
 * last-update and last-use dates. Its NotMapped password strings sit beside byte-array passwords
 * in the same way as on OBRoute.
 */
using System;
using WelsaRix.Web.Localization;
using FENNOLIN.DL.DC;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace FENNOLIN.Entity.Fax
{
    public class OBRouteAttempt
    {
        [Key]
        [DbField("xAttemptID")]
        public int AttemptID { get; set; }

        [DbField("xOBRouteID")]
        public int OBRouteID { get; set; }

        /// <summary>
        /// Nothing here checks AttemptNo for range or for uniqueness within an OBRouteID.
        /// </summary>
        [DbField("xAttemptNo")]
        public int AttemptNo { get; set; }

        /// <summary>
        /// ServerType starts at 0 here, unlike the starting value of 1 on OBRoute.
        /// </summary>
        [DbField("xServerType")]
        public int? ServerType { get; set; } = 0;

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

        [StringLength(5)]
        [DbField("xPortID")]
        public string PortID { get; set; } = "0";

        [DbField("xRmtPwd1")]
        public byte[] RemotePassword1 { get; set; }

        [DbField("xRmtPwd2")]
        public byte[] RemotePassword2 { get; set; }

        [DbField("xIsActive")]
        public bool IsActive { get; set; } = true;

        /// <summary>
        /// CrDate has no starting value and holds DateTime.MinValue until set, while the
        /// last-update and last-use dates start null.
        /// </summary>
        [DbField("xCrDate")]
        public DateTime CrDate { get; set; }

        [DbField("xLastUpdDate")]
        public DateTime? LastUpdDate { get; set; }

        [DbField("xLastUsedDate")]
        public DateTime? LastUsedDate { get; set; }

        [StringLength(100)]
        [DbField("xRmtUsn1")]
        public string RemoteUsername1 { get; set; } = string.Empty;

        [NotMapped]
        [DbField("RmtPwd1")]
        public string RemotePassword1X { get; set; } = string.Empty;

        [StringLength(100)]
        [DbField("xRmtUsn2")]
        public string RemoteUsername2 { get; set; } = string.Empty;

        [NotMapped]
        [DbField("RmtPwd2")]
        public string RemotePassword2X { get; set; } = string.Empty;
    }
}
