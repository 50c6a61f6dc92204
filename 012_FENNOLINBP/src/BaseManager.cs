using FENNOLIN.BL;
using FENNOLIN.BL.IF.Data.CD;
using FENNOLIN.BL.IF.Data.KycAml;
using FENNOLIN.BL.IF.Data.IO;
using FENNOLIN.BL.IF.Data.General;
using FENNOLIN.BL.IF.Data.SystemSetting;
using FENNOLIN.BL.IF.Data.MyWork;
using FENNOLIN.BL.IF.Access;
using FENNOLIN.BL.IF.Data.Doc;
using FENNOLIN.Entity.Data;
using FENNOLIN.Entity.Data.UI;
using FENNOLIN.BL.UT.Exporter.UAC;
using FENNOLIN.DL.DC;
using FENNOLIN.EA.LDAP.UT;
using FENNOLIN.BL.UT;
using FENNOLIN.Network.UT;
using System.Net.Sockets;
using System.Security.Cryptography;
using FENNOLIN.Entity.Data.Search;
using FENNOLIN.Entity.Data.Segmentation;
using FENNOLIN.Entity.Data.Integration;
using FENNOLIN.Entity.Data.AuditTrail;
using FENNOLIN.Entity.Data.Access;
using FENNOLIN.BL.IF.Data.LocalData;
using FENNOLIN.Entity.Data.LocalData;
using FENNOLIN.Entity.Data.LocalData.Credit;
using FENNOLIN.Entity.Data.MyWork;
using FENNOLIN.BL.IF.Data.RealData;

namespace FENNOLIN.BP {
    /// <summary>
    /// Base manager class is an base class for all sub manager in this layer to share same varialbe and method, and create entity
    /// It is an abstract class, all business manager should inherit this class
    /// </summary>
    public abstract class BaseManager {
        #region Protected Variables
        protected long _UserID;       // current login user ID
        protected DbConnectionString _ConnStr;
        protected string _IPAddress = string.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// Base Manager constructer
        /// </summary>
        public BaseManager() {
            _ConnStr = new DbConnectionString(true);
        }
        public BaseManager(long userID, string ipAddr) {
            _ConnStr = new DbConnectionString(true);
            _UserID = userID;
            _IPAddress = ipAddr;
        }
        public BaseManager(long userID, string ipAddr, DbConnectionString connStr) {
            _ConnStr = connStr;
            _UserID = userID;
            _IPAddress = ipAddr;
        }

        #endregion
    }
}
