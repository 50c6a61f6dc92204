/*
 * Describes one route keyed by IBRouteID, with a priority, a destination type and expression, a
 * route string, and a validity window made of a day and begin and end times. Members marked
 * NotMapped are left out of the Entity Framework model but keep DbField names, and they hold
 * display labels and expressions beside the stored values.
 */
using System;
using WelsaRix.Web.Localization;
using FENNOLIN.DL.DC;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace FENNOLIN.Entity.Fax
{
    public class IBRoute
    {
        [Key]
        [DbField("xIBRouteID")]
        public int IBRouteID { get; set; }

        /// <summary>
        /// New routes start at priority 60 unless another value is assigned.
        /// </summary>
        [DbField("xPriority")]
        public int Priority { get; set; } = 60;

        [DbField("xCrDate")]
        public DateTime CrDate { get; set; }

        [DbField("xIsActive")]
        public bool IsActive { get; set; } = true;

        [DbField("xDestTypeID")]
        public int DestTypeID { get; set; }

        /// <summary>
        /// The property is named DestExprID, while its DbField name is xDestExpr.
        /// </summary>
        [StringLength(255)]
        [DbField("xDestExpr")]
        public string DestExprID { get; set; } = string.Empty;

        [StringLength(4000)]
        [DbField("xRouteByString")]
        public string RouteByString { get; set; } = string.Empty;

        [StringLength(255)]
        [DbField("xSyncObjectID")]
        public string SyncObjectID { get; set; } = string.Empty;

        /// <summary>
        /// ValidDay holds at most 15 characters and each time holds at most 5. The class doesn't
        /// parse or check them.
        /// </summary>
        [StringLength(15)]
        [DbField("xValidDay")]
        public string ValidDay { get; set; } = string.Empty;

        [StringLength(5)]
        [DbField("xValidBeginTime")]
        public string ValidBeginTime { get; set; } = string.Empty;

        [StringLength(5)]
        [DbField("xValidEndTime")]
        public string ValidEndTime { get; set; } = string.Empty;

        [DbField("xIsRestrict")]
        public bool IsRestrict { get; set; } = false;

        [DbField("xAllowLoopBack")]
        public bool? AllowLoopBack { get; set; } = false;

        [NotMapped]
        [DbField("xIsActiveLabel")]
        public string IsActiveLabel { get; set; } = string.Empty;

        [NotMapped]
        [DbField("xDestExprValue")]
        public string DestExprValue { get; set; } = string.Empty;

        [NotMapped]
        [DbField("xDestTypeSelect")]
        public string DestTypeSelect { get; set; } = string.Empty;

        /// <summary>
        /// Unlike the other labels, this one has no starting value, so it stays null until set.
        /// </summary>
        [NotMapped]
        [DbField("xPrioLabel")]
        public string PriorityLabel { get; set; }

        [NotMapped]
        [DbField("xRouteByStringExpr")]
        public string RouteByStringExpr { get; set; } = string.Empty;

        [NotMapped]
        [DbField("xIsRestrictLabel")]
        public string IsRestrictLabel { get; set; } = string.Empty;

        [NotMapped]
        [DbField("xAllowLoopBackLabel")]
        public string AllowLoopBackLabel { get; set; } = string.Empty;
    }
}
