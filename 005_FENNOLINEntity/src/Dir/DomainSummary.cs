/*
 * Holds three user counts, each an int that starts at 0 and carries a DbField name. The class is
 * marked NotMapped, so Entity Framework leaves it out of its model.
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
    public class DomainSummary
    {
        /// <summary>
        /// Nothing here keeps TotalUser equal to TotalSyncUser plus TotalNonSyncUser, because each
        /// count is set on its own.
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
