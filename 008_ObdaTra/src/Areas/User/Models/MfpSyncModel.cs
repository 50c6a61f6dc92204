using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using WelsaRix.Web.Localization.User.AddressBook;

namespace ObdaTra.Areas.User.Models
{
    /// <summary>
    /// Class that represent an MFP sync entry
    /// </summary>
    public class MfpSyncModel
    {
        /// <summary>
        /// Application User Name
        /// </summary>
        public string xUserName { get; set; }
        /// <summary>
        /// XML-MfpSyncID
        /// </summary>
        public string xMfpSyncID { get; set; }
    }
}
