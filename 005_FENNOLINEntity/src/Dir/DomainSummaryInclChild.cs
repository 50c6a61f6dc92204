/*
 * Holds the same three int user counts as DomainSummary, with the same DbField names and 0
 * starting values, but as a separate NotMapped type, so an instance of one can't be assigned to a
 * variable of the other.
 */
using WelsaRix.Web.Localization;
using FENNOLIN.DL.DC;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using System.Security.Claims;

namespace FENNOLIN.Entity.Dir
{
    [NotMapped]
    public class DomainSummaryInclChild
    {
        /// <summary>
        /// As in DomainSummary, the three counts are set independently and are never checked
        /// against each other.
        /// </summary>
        private int _TotalUser = 0;
        [DbField("xTotalUser")]
        public int TotalUser
        {
            get { return _TotalUser; }
            set { _TotalUser = value; }
        }
        private int _TotalSyncUser = 0;
        [DbField("xTotalSyncUser")]
        public int TotalSyncUser
        {
            get { return _TotalSyncUser; }
            set { _TotalSyncUser = value; }
        }
        private int _TotalNonSyncUser = 0;
        [DbField("xTotalNonSyncUser")]
        public int TotalNonSyncUser
        {
            get { return _TotalNonSyncUser; }
            set { _TotalNonSyncUser = value; }
        }
    }
}
