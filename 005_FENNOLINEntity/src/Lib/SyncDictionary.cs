/*
 * Defines SyncDictionary, a separate constants-only class whose values take the forms SYNC.CTRL.*
 * or SYNC.MAP.*. The SYNC.MAP keys name items such as company, email, fax and status. The consts
 * are compiled into callers, so changing a value needs those callers rebuilt.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace FENNOLIN.Entity.Lib
{
    /// <summary>
    /// Keeps Entity Framework from mapping this constants-only type as an entity; unlike
    /// ConfigDictionary, this class is not partial.
    /// </summary>
    [NotMapped()]
    public class SyncDictionary
    {
        #region Sync Control
        public const string SyncCtrlFilter = "SYNC.CTRL.FILTER";
        public const string SyncCtrlFilterGroup = "SYNC.CTRL.FILTER.GROUP";
        #endregion

        #region Sync Mapping
        /// <summary>
        /// Each mapping key is SYNC.MAP plus the constant's suffix in upper case, so
        /// SyncMapDisplayName becomes SYNC.MAP.DISPLAYNAME.
        /// </summary>
        public const string SyncMapCompany = "SYNC.MAP.COMPANY";
        public const string SyncMapDesc = "SYNC.MAP.DESC";
        public const string SyncMapDisplayName = "SYNC.MAP.DISPLAYNAME";
        public const string SyncMapEmail = "SYNC.MAP.EMAIL";
        public const string SyncMapFax = "SYNC.MAP.FAX";
        public const string SyncMapFirstName = "SYNC.MAP.FIRSTNAME";
        public const string SyncMapGroup = "SYNC.MAP.GROUP";
        public const string SyncMapLastName = "SYNC.MAP.LASTNAME";
        public const string SyncMapMiddleName = "SYNC.MAP.MIDDLENAME";
        public const string SyncMapPager = "SYNC.MAP.PAGER";
        public const string SyncMapPhone = "SYNC.MAP.PHONE";
        public const string SyncMapRoutingDigits = "SYNC.MAP.ROUTINGDIGITS";
        public const string SyncMapSyncID = "SYNC.MAP.SYNCID";
        public const string SyncMapUserName = "SYNC.MAP.USERNAME";
        public const string SyncMapDistinguishedName = "SYNC.MAP.DISTINGUISHEDNAME";
        public const string SyncMapSyncUserName = "SYNC.MAP.SYNCUSERNAME";
        public const string SyncMapCoverPage = "SYNC.MAP.COVERPAGE";
        public const string SyncMapPriority = "SYNC.MAP.PRIORITY";
        public const string SyncMapStatus = "SYNC.MAP.STATUS";
        #endregion
    }
}
